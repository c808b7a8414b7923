using UnityEngine;

/// <summary>
/// The fight's pause screen; the store hides its no-ads button once ads are removed.
/// </summary>
public class DefaultPauseScreen : UFEScreen
{
	public static DefaultPauseScreen Share;
	public GameObject DisableAdButton;

	void Awake()
	{
		Share = this;
	}
}
