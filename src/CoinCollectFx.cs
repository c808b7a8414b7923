using UnityEngine;

/// <summary>
/// The coin on a collect button: when pressed it plays its sound and flies to the header's coin
/// counter.
/// </summary>
public class CoinCollectFx : MonoBehaviour
{
	public void ButtonPressed()
	{
		GetComponent<AudioSource>().Play();
		iTween.MoveTo(gameObject, iTween.Hash("position", HeaderMenuListener.Share.destinationCoins.transform.position, "time", 1f, "easetype", "easeInOutQuad"));
	}
}
