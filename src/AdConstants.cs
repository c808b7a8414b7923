using UnityEngine;

/// <summary>
/// Ad settings and state: the context AdController acts on, the persisted no-ads purchase and the
/// persisted unlock-all purchases that hide their store buttons.
/// </summary>
public static class AdConstants
{
	public enum States { OnBecomeActive, OnGameOver, OnHalfSummaryMenu, OnMainMenu, OnMoreGames, OnPause, OnRewarded }

	public static States currentState = States.OnMainMenu;
	/// <summary>1 shows the banner on the menus around a match.</summary>
	public static int shouldBannerShowInMatch = 1;

	public static string packageName = "com.example.tagteamboxing";
	public static string developerAccountLink = "https://play.google.com/store/apps/developer?id=ExampleStudio";
	public static string unityAppID = "1234567";
	public static string unityVideoID = "video";
	public static string unityRewardedVideoID = "rewardedVideo";

	public static bool showAd;
	/// <summary>True from the start of a rewarded view until its reward is given.</summary>
	public static bool isRewardedAd;
	public static bool sawRewardedAd;

	public static bool shouldDisplayAds()
	{
		return PlayerPrefs.GetInt("NoAds", 0) == 0;
	}

	public static void disableAds()
	{
		SetFlag("NoAds");
	}

	public static void UnlockCharClicked()
	{
		SetFlag("UnlockAllCharsBought");
	}

	public static void UnlockCombosClicked()
	{
		SetFlag("UnlockAllCombosBought");
	}

	public static void UnlockLevelClicked()
	{
		SetFlag("UnlockAllLevelsBought");
	}

	public static void UnlockModeClicked()
	{
		SetFlag("UnlockAllModesBought");
	}

	/// <summary>The unlock-all-fighters offer is shown until it was bought.</summary>
	public static bool shouldDisplayUnlockChar()
	{
		return PlayerPrefs.GetInt("UnlockAllCharsBought", 0) == 0;
	}

	public static bool shouldDisplayUnlockMode()
	{
		return PlayerPrefs.GetInt("UnlockAllModesBought", 0) == 0;
	}

	static void SetFlag(string key)
	{
		PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.Save();
	}
}
