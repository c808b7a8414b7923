using UnityEngine;

/// <summary>
/// Dialog offering a rewarded video; the store hides its no-ads button once ads are removed.
/// </summary>
public class WatchAddAlertDialog : MonoBehaviour
{
	public static WatchAddAlertDialog Share;
	public GameObject DisableAdButton;

	void Awake()
	{
		Share = this;
	}
}
