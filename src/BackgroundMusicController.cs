using UnityEngine;

/// <summary>
/// Menu music on the boot scene's object with an AudioSource. Callers put a clip on the source and
/// call play(); everything stays silent while sound is off.
/// </summary>
public class BackgroundMusicController : MonoBehaviour
{
	public static BackgroundMusicController instance;
	public AudioClip BMSound;
	public AudioClip CrowedSound;
	public AudioClip cutSceneMusic1;
	public AudioClip cutSceneMusic2;
	/// <summary>Map menu prefab; when null the menus load their own.</summary>
	public GameObject MapMenus;

	void Awake()
	{
		instance = this;
	}

	public void play()
	{
		if (ControllerScript.isSoundOn())
		{
			GetComponent<AudioSource>().Play();
		}
		else
		{
			stop();
		}
	}

	public void stop()
	{
		GetComponent<AudioSource>().Stop();
	}

	public void playButtonSound(AudioClip clip)
	{
		if (ControllerScript.isSoundOn())
		{
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}
}
