using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// On the object tagged "UI", beside UnityAdListener. ChangeState acts on AdConstants.currentState;
/// GaveReward pays a finished rewarded view in the context its caller set.
/// </summary>
public class AdController : MonoBehaviour
{
	public void ChangeState()
	{
		if (AdConstants.currentState == AdConstants.States.OnRewarded)
		{
			GetComponent<UnityAdListener>().ShowRewardedVideoAd();
		}
		else if (AdConstants.currentState == AdConstants.States.OnMoreGames)
		{
			Application.OpenURL(AdConstants.developerAccountLink);
		}
		else if (AdConstants.shouldDisplayAds())
		{
			// Game over, main menu, pause, half summary and becoming active show an interstitial.
			GetComponent<UnityAdListener>().ShowVideoAd();
		}
	}

	/// <summary>
	/// The debug panel's ad buttons: 8, 9, 10 and 12 are rewarded networks, the other ids
	/// interstitials. Only the Unity network exists here, so every id goes through it.
	/// </summary>
	public void ShowAd(int id)
	{
		if (id == 8 || id == 9 || id == 10 || id == 12)
		{
			GetComponent<UnityAdListener>().ShowRewardedVideoAd();
		}
		else if (AdConstants.shouldDisplayAds())
		{
			GetComponent<UnityAdListener>().ShowVideoAd();
		}
	}

	public void ShowBannerAd()
	{
		if (AdConstants.shouldDisplayAds())
		{
			Advertisement.Banner.Show("banner");
		}
	}

	public void HideBannerAd()
	{
		Advertisement.Banner.Hide();
	}

	public void LoadOtherBannerAd()
	{
		Advertisement.Banner.Load("otherBanner");
	}

	public void ShowOtherBannerAd()
	{
		if (AdConstants.shouldDisplayAds())
		{
			Advertisement.Banner.Show("otherBanner");
		}
	}

	public void HideOtherBannerAd()
	{
		Advertisement.Banner.Hide();
	}

	/// <summary>
	/// Called by UnityAdListener once a rewarded view finished. Pinned: the player stands up and
	/// the paused fight goes on. Fighter unlock: one more ad counted, the second unlocks him.
	/// Double coins on the result screen: the shown coins are paid again. Otherwise free coins.
	/// </summary>
	public void GaveReward()
	{
		if (GameConstants.PinUpCheck)
		{
			GameConstants.PinUpCheck = false;
			Time.timeScale = 1;
			ControlsScript.Share1.PinUp();
			PinUpDialogListener.Share.GlobalClose();
		}
		else if (GameConstants.CharacterUnlockButton)
		{
			string key = "TotalAdds" + UserProfileData.Share.buttonNumber;
			PlayerPrefs.SetInt(key, GameConstants.getAddNumber(key) + 1);
			PlayerPrefs.Save();
			UserProfileData.Share.UpdateStatus();
			if (GameConstants.getAddNumber(key) >= 2)
			{
				UserProfileData.Share.unlockItemThroughAdd();
			}
		}
		else if (GameConstants.DoubleCoinsButton && DefaultVersusModeAfterBattleScreen.Share != null)
		{
			GameConstants.DoubleCoinsButton = false;
			GameConstants.updateCoins(GameConstants.getCoins() + int.Parse(DefaultVersusModeAfterBattleScreen.Share.coinLabel.text));
			DefaultVersusModeAfterBattleScreen.Share.CollectCoinsMultiple();
		}
		else
		{
			GameConstants.updateCoins(GameConstants.getCoins() + 100);
			GameObject header = GameObject.FindGameObjectWithTag("Header");
			if (header != null)
			{
				header.GetComponent<HeaderMenuListener>().updateCoins();
			}
		}
	}
}
