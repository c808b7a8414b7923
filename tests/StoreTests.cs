/*
 * Runs the game's store, video ad and not-enough-coins code through xUnit facts. Each fact starts
 * from Boot, which resets all state through TestScene, builds the boot scene and registers two
 * dialog prefabs built in code. A purchase succeeds only when StoreStandIn.PayNext precedes it, so
 * the first fact, which never calls it, checks that coins, ad flags, unlocks and analytics keep
 * their boot values. Ad facts queue a result per placement with MonetizationStandIn.MakeReady and
 * read back the placements listed in Shown. Several facts run a frame before asserting so that
 * started dialogs and destroyed objects take effect, and each fact ends with TestScene.NoErrors.
 */
using System.IO;
using System.Linq;
using Xunit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

/// <summary>The store, video ads and the not-enough-coins dialog.</summary>
public class StoreTests
{
	static string Video => AdConstants.unityVideoID;
	static string Rewarded => AdConstants.unityRewardedVideoID;
	/// <summary>
	/// Read through HeaderMenuListener.Share, so it is valid only after Boot has built the header.
	/// </summary>
	static Text CoinsLabel => HeaderMenuListener.Share.coinsLabel;
	/// <summary>
	/// Looks up the object tagged UI on every call, so it works only after Boot has built that
	/// object with the ad scripts on it.
	/// </summary>
	static T Ui<T>() where T : Component => GameObject.FindGameObjectWithTag("UI").GetComponent<T>();
	/// <summary>
	/// Counts only the events recorded since the last reset: 0 after unpaid purchases, 4 after the
	/// four paid unlocks.
	/// </summary>
	static int Purchases => Analytics.Events.Count(e => e.name == "InAppPurchases");

	/// <summary>The boot scene (header, the UI object with the ad scripts, Purchaser, main menu) and the
	/// dialogs these tests open.</summary>
	static void Boot()
	{
		TestScene.Boot();
		// Each factory builds a fresh dialog whose Text child is wired into the field the facts
		// read: descriptionLabel here, requiredCoinsLabel below.
		Resources.Register("SubMenus/AlertDialog", () => Dialog<AlertDialogManager>("AlertDialog", (d, t) => d.descriptionLabel = t));
		Resources.Register("SubMenus/CoinsAlertDialog", () => Dialog<CoinsAlertDialog>("CoinsAlertDialog", (d, t) => d.requiredCoinsLabel = t));
	}

	/// <summary>
	/// The wire callback lets each dialog type assign its own label field; SetParent with false
	/// keeps the label's local transform.
	/// </summary>
	static GameObject Dialog<T>(string name, System.Action<T, Text> wire) where T : MonoBehaviour
	{
		GameObject root = new GameObject(name), label = new GameObject("Label", typeof(Text));
		label.transform.SetParent(root.transform, false);
		wire(root.AddComponent<T>(), label.GetComponent<Text>());
		return root;
	}

	/// <summary>A coin pack button of the shop: its name is the pack's index.</summary>
	static void BuyPack(int index) => Shop().buyIAP_Coins(new GameObject(index.ToString()));
	/// <summary>
	/// Every call makes a new Shop object, so each purchase goes through a fresh IAP_UiManager.
	/// </summary>
	static IAP_UiManager Shop() => new GameObject("Shop").AddComponent<IAP_UiManager>();

	// ---- store ----

	[Fact]
	public void UnpaidPurchasesAndAnEmptyRestoreChangeNothing()
	{
		Boot();
		BuyPack(3);
		Shop().buyIAP_NoAds();
		IAPGameConstants.IAP_UnlockCharacters();
		IAPGameConstants.IAP_UnlockCombos();
		IAPGameConstants.IAP_Unlevels();
		IAPGameConstants.IAP_UnlockModes();
		// Restore is tried as both Android and iPhone, and neither may grant anything.
		foreach (RuntimePlatform p in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
		{
			Application.platform = p;
			MainMenuListener.Share.RestorePurchase();
		}
		Engine.RunFrame();
		// 500 is the coin total right after Boot; the ad facts below start from it too.
		Assert.Equal(500, GameConstants.getCoins());
		Assert.Equal("500", CoinsLabel.text);
		Assert.True(AdConstants.shouldDisplayAds());
		Assert.True(MainMenuListener.Share.DisableAdButton.activeSelf);
		Assert.False(GameConstants.isItemUnlocked("Player18"));
		Assert.False(GameConstants.isItemUnlocked("Combo1"));
		// One item is unlocked at boot; paid level unlocks raise this to 30.
		Assert.Equal(1, GameConstants.getUnlockedItems());
		Assert.Equal(0, GameConstants.GetUnlockMode());
		Assert.True(AdConstants.shouldDisplayUnlockChar());
		Assert.True(AdConstants.shouldDisplayUnlockMode());
		Assert.True(Object.FindObjectOfType<AlertDialogManager>() == null);
		Assert.Equal(0, Purchases);
		TestScene.NoErrors();
	}

	[Fact]
	public void EachPaidCoinPackAddsItsCoinsAndTheHeaderShowsTheTotal()
	{
		Boot();
		int total = GameConstants.getCoins();
		// Coins per pack index, in order. From 500 the total runs 600, 800, 1300, 2300, and the
		// header label must match after every purchase.
		int[] coins = { 100, 200, 500, 1000 };
		for (int i = 0; i < coins.Length; i++)
		{
			StoreStandIn.PayNext();
			BuyPack(i);
			total += coins[i];
			Assert.Equal(total, GameConstants.getCoins());
			Assert.Equal(total.ToString(), CoinsLabel.text);
		}
		TestScene.NoErrors();
	}

	[Fact]
	public void PaidNoAdsHidesItsButtonAndStaysOffAfterARestart()
	{
		// The second folder is nested inside the first, so deleting the first in the finally block
		// removes both.
		string kept = Application.persistentDataPath, first = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), second = Path.Combine(first, "restart");
		Directory.CreateDirectory(second);
		try
		{
			Application.persistentDataPath = first;
			Boot();
			Assert.Equal("banner", AdvertisementStandIn.Banner);
			StoreStandIn.PayNext();
			MainMenuListener.Share.AdsBlock();
			Engine.RunFrame();
			Assert.False(MainMenuListener.Share.DisableAdButton.activeSelf);
			Assert.Null(AdvertisementStandIn.Banner);
			Assert.Equal("You Disabled All Ads!", Object.FindObjectOfType<AlertDialogManager>().descriptionLabel.text);
			Assert.Contains(Analytics.Events, e => e.name == "InAppPurchases" && e.data.ContainsKey(IAPGameConstants.noAdsKey));

			// A new process: the saved store read back from its file, the boot scene built again.
			File.Copy(Path.Combine(first, "PlayerPrefs.txt"), Path.Combine(second, "PlayerPrefs.txt"), true);
			// The new data path holds only the copied PlayerPrefs.txt, so the no-ads state must
			// come back from that file alone.
			Application.persistentDataPath = second;
			// The reset skips TestScene.Reset, whose PlayerPrefs.DeleteAll would wipe the copied
			// store.
			Engine.Reset();
			UFE.Reset();
			global::Boot.RegisterAssets();
			global::Boot.BuildScene();
			Engine.Run(1f);
			Assert.False(AdConstants.shouldDisplayAds());
			Assert.False(MainMenuListener.Share.DisableAdButton.activeSelf);
			Assert.Null(AdvertisementStandIn.Banner);
			TestScene.NoErrors();
		}
		finally
		{
			// Restored even when an assertion fails, so later facts use the usual data path.
			Application.persistentDataPath = kept;
			Directory.Delete(first, true);
		}
	}

	[Fact]
	public void EachPaidUnlockAllOpensItsItemsAndHidesItsOffer()
	{
		Boot();
		// The levels and mode menus the last two offers are sold on (their own Start is tested with the modes).
		LevelsMenuListener levels = new GameObject("LevelsMenu").AddComponent<LevelsMenuListener>();
		// The purchase code hides this button, as asserted below.
		levels.unlockLevelBtn = new GameObject("UnlockLevels");
		GameObject menu = new GameObject("EpisodeMenu");
		// While the object is inactive its script's Awake and OnEnable wait, so they see the
		// fields assigned before it is activated again.
		menu.SetActive(false);
		EpisodeMenuScript modes = menu.AddComponent<EpisodeMenuScript>();
		modes.unlockModesBtn = new GameObject("UnlockModes");
		modes.PlayerPostion = new GameObject("PlayerPosition");
		menu.SetActive(true);
		foreach (System.Action buy in new System.Action[] { IAPGameConstants.IAP_UnlockCharacters, IAPGameConstants.IAP_UnlockCombos, IAPGameConstants.IAP_Unlevels, IAPGameConstants.IAP_UnlockModes })
		{
			StoreStandIn.PayNext();
			buy();
		}
		// Player ids 17 through 30, fourteen in all.
		Assert.All(Enumerable.Range(17, 14), id => Assert.True(GameConstants.isItemUnlocked("Player" + id)));
		// Every combo from 1 to comboPrice.Length - 1.
		Assert.All(Enumerable.Range(1, GameConstants.comboPrice.Length - 1), n => Assert.True(GameConstants.isItemUnlocked("Combo" + n)));
		Assert.Equal(30, GameConstants.getUnlockedItems());
		Assert.Equal(1, GameConstants.GetUnlockMode());
		Assert.False(levels.unlockLevelBtn.activeSelf);
		Assert.False(modes.unlockModesBtn.activeSelf);
		Assert.False(AdConstants.shouldDisplayUnlockChar());
		Assert.False(AdConstants.shouldDisplayUnlockMode());
		Assert.Equal(4, Purchases);
		TestScene.NoErrors();
	}

	[Fact]
	public void PaidUnlockAllLevelsAndModesAreStoredWithNoMenuOfThemOpen()
	{
		Boot();
		// With no levels or mode menu in the scene, the unlocks must still be stored.
		foreach (System.Action buy in new System.Action[] { IAPGameConstants.IAP_Unlevels, IAPGameConstants.IAP_UnlockModes })
		{
			StoreStandIn.PayNext();
			buy();
		}
		Assert.Equal(30, GameConstants.getUnlockedItems());
		Assert.Equal(1, GameConstants.GetUnlockMode());
		TestScene.NoErrors();
	}

	[Fact]
	public void LoadingMenuDestroysItsWholeMenu()
	{
		TestScene.Reset();
		// destroyMe is called on the child, yet the root must go; Destroy takes effect only at the
		// end of a frame, hence RunFrame, and the root == null check relies on Unity's equality
		// for destroyed objects.
		GameObject root = new GameObject("InAppLoadingMenu"), panel = new GameObject("Panel");
		panel.transform.SetParent(root.transform, false);
		panel.AddComponent<InAppLoadingMenu>().destroyMe();
		Engine.RunFrame();
		Assert.True(root == null);
	}

	// ---- video ads ----

	[Fact]
	public void InterstitialShowsOnlyWhenReadyAndPaysNothing()
	{
		Boot();
		Assert.True(Monetization.isInitialized);
		UnityAdListener ads = Ui<UnityAdListener>();
		// Nothing has been made ready yet, so nothing may be shown.
		ads.ShowVideoAd();
		Assert.Empty(MonetizationStandIn.Shown);
		MonetizationStandIn.MakeReady(Video, ShowResult.Finished);
		AdConstants.showAd = true;
		ads.ShowVideoAd();
		Assert.Equal(new[] { Video }, MonetizationStandIn.Shown);
		// Showing the interstitial clears showAd, and the coins stay at 500.
		Assert.False(AdConstants.showAd);
		Assert.Contains(Analytics.Events, e => e.name == "AdsServed" && (string)e.data["network"] == "UNITY-VIDEO");
		Assert.Equal(500, GameConstants.getCoins());
		TestScene.NoErrors();
	}

	[Fact]
	public void RewardedAdPaysOnlyForAFinishedViewAndOnce()
	{
		Boot();
		UnityAdListener ads = Ui<UnityAdListener>();
		// Only the finished view pays: 500 + 100 = 600.
		foreach (ShowResult r in new[] { ShowResult.Skipped, ShowResult.Failed, ShowResult.Finished })
		{
			MonetizationStandIn.MakeReady(Rewarded, r);
			ads.ShowRewardedVideoAd();
		}
		// A second report of the same finished view pays nothing more.
		ads.gameObject.SendMessage("AdFinished", ShowResult.Finished);
		// No new placement is made ready, so Shown stays at 3 and the coins stay at 600.
		ads.ShowRewardedVideoAd();
		Assert.Equal(3, MonetizationStandIn.Shown.Count);
		Assert.Equal(600, GameConstants.getCoins());
		Assert.Equal("600", CoinsLabel.text);
		Assert.True(AdConstants.sawRewardedAd);
		TestScene.NoErrors();
	}

	/// <summary>A screen's script whose own start is tested elsewhere: only the handler called runs.</summary>
	static T Closed<T>() where T : Component
	{
		// The object is inactive, so the script's Start never runs and only the handler a fact
		// calls does anything.
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	[Fact]
	public void ARewardedViewThatDoesNotFinishDropsItsPurposeAndTheNextPaysFreeCoins()
	{
		Boot();
		// A skipped fighter unlock, a failed stand-up, the result screen's double coins with no ad ready.
		MonetizationStandIn.MakeReady(Rewarded, ShowResult.Skipped);
		// A skipped rewarded view for a fighter unlock, then a failed one for the stand-up.
		Closed<UserProfileData>().UnlockPlayerWithAdds();
		Engine.RunFrame();
		MonetizationStandIn.MakeReady(Rewarded, ShowResult.Failed);
		Closed<PinUpDialogListener>().StandUp();
		Engine.RunFrame();
		DefaultVersusModeAfterBattleScreen result = DefaultVersusModeAfterBattleScreen.Share = Closed<DefaultVersusModeAfterBattleScreen>();
		result.coinLabel = new GameObject("Coins", typeof(Text)).GetComponent<Text>();
		result.coinLabel.text = "40";
		// No rewarded ad is ready here, so the doubled 40 coins are never paid.
		result.WatchVideoAdsClicked();
		MonetizationStandIn.MakeReady(Rewarded, ShowResult.Finished);
		// The finished view pays the header's 100 free coins (500 to 600), not the reward of any
		// earlier purpose.
		HeaderMenuListener.Share.WatchVideoAdsClicked();
		Engine.RunFrame();
		Assert.Equal("600", CoinsLabel.text);
		TestScene.NoErrors();
	}

	[Fact]
	public void ChangeStateActsOnTheCurrentState()
	{
		Boot();
		AdController ads = Ui<AdController>();
		// Both placements are made ready before every change, so only the current state decides
		// what is shown.
		void Change(AdConstants.States s)
		{
			MonetizationStandIn.MakeReady(Video, ShowResult.Finished);
			MonetizationStandIn.MakeReady(Rewarded, ShowResult.Finished);
			AdConstants.currentState = s;
			ads.ChangeState();
		}
		Change(AdConstants.States.OnMoreGames);
		Assert.Equal(AdConstants.developerAccountLink, Application.LastOpenedURL);
		Change(AdConstants.States.OnRewarded);
		Change(AdConstants.States.OnPause);
		// Once ads are removed an interstitial state shows nothing; a rewarded view still plays.
		AdConstants.disableAds();
		Change(AdConstants.States.OnGameOver);
		Change(AdConstants.States.OnRewarded);
		// OnMoreGames opens the link and shows no ad; OnRewarded shows the rewarded placement,
		// OnPause the video; after disableAds, OnGameOver shows nothing while OnRewarded still
		// plays.
		Assert.Equal(new[] { Rewarded, Video, Rewarded }, MonetizationStandIn.Shown);
		TestScene.NoErrors();
	}

	// ---- not enough coins ----

	/// <summary>As its callers open it: the dialog, then the coins missing, shown when it starts.</summary>
	static CoinsAlertDialog OpenCoinsDialog(int price)
	{
		Object.Instantiate(Resources.Load("SubMenus/CoinsAlertDialog"));
		// Set after Instantiate but before the frame in which the dialog starts and reads it. For
		// example, 600 - 500 = 100.
		CoinsAlertDialog.requiredCoins = price - GameConstants.getCoins();
		Engine.RunFrame();
		return Object.FindObjectOfType<CoinsAlertDialog>();
	}

	[Fact]
	public void CoinsDialogShowsTheCoinsMissingAndAFinishedVideoPaysAndCloses()
	{
		Boot();
		// This sets the total to 20 rather than adding to it: the coins missing are 50 - 20 = 30,
		// and the finished view makes 20 + 100 = 120.
		GameConstants.updateCoins(20);
		CoinsAlertDialog dialog = OpenCoinsDialog(50);
		Assert.Equal("30", dialog.requiredCoinsLabel.text);
		MonetizationStandIn.MakeReady(Rewarded, ShowResult.Finished);
		dialog.WatchVideoAdsClicked();
		Engine.RunFrame();
		Assert.True(dialog == null);
		Assert.Equal("120", CoinsLabel.text);
		Assert.Contains(Analytics.Events, e => e.name == "RewardedWatch" && (string)e.data["state"] == "FREE_COINS");
		TestScene.NoErrors();
	}

	[Fact]
	public void CoinsDialogMoreGamesOpensTheDeveloperPageAndExitCloses()
	{
		Boot();
		CoinsAlertDialog dialog = OpenCoinsDialog(600);
		Assert.Equal("100", dialog.requiredCoinsLabel.text);
		dialog.MoreGamesButtonClicked();
		Engine.RunFrame();
		Assert.Equal(AdConstants.developerAccountLink, Application.LastOpenedURL);
		Assert.Contains(Analytics.Events, e => e.name == "MoreGames");
		// More Games leaves the dialog open; only the exit button closes it.
		Assert.True(dialog != null);
		dialog.exitButton();
		Engine.RunFrame();
		Assert.True(dialog == null);
		TestScene.NoErrors();
	}
}
