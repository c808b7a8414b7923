using UnityEngine;

/// <summary>
/// The rewarded-video dialog of the player selection menu; the store hides its no-ads button once
/// ads are removed.
/// </summary>
public class WatchAddAlertDialogEditePlayer : MonoBehaviour
{
	public static WatchAddAlertDialogEditePlayer Share;
	public GameObject DisableAdButton;

	void Awake()
	{
		Share = this;
	}
}
