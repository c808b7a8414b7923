/*
 * xUnit tests that drive the fighter profile menu, the upgrade menu and the upgrade panel,
 * checking saved progress in GameConstants, bar fill amounts and dialog text. RegisterMenus puts a
 * factory for each menu and dialog under its resource path. OpenProfile boots the scene with those
 * factories and opens the profile through the main menu, so each test starts from the same state.
 * Tests then act through the Swipe helper, tab clicks, button methods and Engine.Run for timed
 * animations. Each test ends with TestScene.NoErrors. The coin checks show that
 * GameConstants.updateCoins sets the balance: with 20 coins held, a 50-coin purchase reports 30
 * missing.
 */
using System.Reflection;
using Xunit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Monetization;
using UnityEngine.Purchasing;

/// <summary>The profile (browse, buy, ads, unlock all, upgrades), the upgrade menu and panel.</summary>
public class FighterTests
{
	/// <summary>Adds script T to go and gives each of its empty public GameObject / component fields a child of its own.</summary>
	static T Add<T>(GameObject go) where T : Component
	{
		// The component is added before its fields are read, so any field its initializers already
		// set is left alone.
		T s = go.AddComponent<T>();
		// Only public instance fields of GameObject or Component type are filled. Arrays such as
		// locks, NumberOfAdds and unlockSounds match neither type, so the factories below build
		// them by hand.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.GetValue(s) == null && (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component))))
			{
				// The child takes the field's name, so the field SET gets a child called "SET".
				GameObject c = Child(go, f.Name);
				// A GameObject field gets the bare child. A component field gets a new component
				// of the field's own type, added to that child.
				f.SetValue(s, f.FieldType == typeof(GameObject) ? c : c.AddComponent(f.FieldType));
			}
		return s;
	}

	static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		GameObject go = new GameObject(name, components);
		// With worldPositionStays set to false, the child keeps its default local transform under
		// the parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>Menus/PlayerSelectionMenu (with the upgrade panel on its update canvas), the upgrade menu, the versus menu and the dialogs.</summary>
	static void RegisterMenus()
	{
		Resources.Register("Menus/PlayerSelectionMenu", () =>
		{
			UserProfileData u = Add<UserProfileData>(new GameObject("PlayerSelectionMenu"));
			// Swipe drags 500 units across two frames, well past a minimum swipe distance of 100.
			u.maxTime = 1f;
			u.minSwipeDist = 100f;
			// RAWIMAGE and unlockBg are GameObject fields, so they got bare children. The
			// components the menu reads are added here; the unlock-all test checks the RawImage
			// colour.
			u.RAWIMAGE.AddComponent<RawImage>();
			u.unlockBg.AddComponent<AudioSource>();
			// SET: the player tab "1" and the partner tab "8", each with its mark and avatar.
			foreach (string tab in new[] { "1", "8" })
			{
				// Order matters here: Tab(u, 0) is tab "1" and Tab(u, 1) is tab "8". In each tab,
				// child 0 is the mark whose active state the tests check, and child 1 is the
				// avatar whose sprite they read.
				GameObject t = Child(u.SET, tab);
				Child(t, "Mark");
				Child(t, "Avatar", typeof(Image));
			}
			// Fighter button n (its Animator marks the selection) > frame > lock, the odd ones with their ads count.
			u.locks = new GameObject[14];
			u.NumberOfAdds = new Text[12];
			for (int n = 1; n <= 14; n++)
			{
				// The Animator starts disabled, so the check that fighter 1's Animator is enabled
				// shows the menu turned it on for the selection.
				GameObject button = Child(u.gameObject, n.ToString(), typeof(Animator));
				button.GetComponent<Animator>().enabled = false;
				// The hierarchy is button > Frame > Lock, which is why the browsing test climbs
				// parent.parent from locks[0] to reach the Animator.
				u.locks[n - 1] = Child(Child(button, "Frame", typeof(Image)), "Lock", typeof(Image));
				// Only odd n from 3 to 13 get an ads label, stored at n - 2. Fighter 3 lands at
				// index 1 and fighter 13 at index 11, so the even indices stay null.
				if (n % 2 == 1 && n > 1) u.NumberOfAdds[n - 2] = Child(u.locks[n - 1], "Ads", typeof(Text)).GetComponent<Text>();
			}
			u.unlockSounds = new GameObject[5];
			// All five sounds start inactive, so the unlock test can detect that one was switched
			// on.
			for (int i = 0; i < 5; i++) (u.unlockSounds[i] = Child(u.gameObject, "Sound" + i, typeof(AudioSource))).SetActive(false);
			// The upgrade panel lives on the updateCanvas child. It starts hidden, so the panel
			// tests activate it themselves.
			Add<UpdatePlayerScript>(u.updateCanvas);
			u.updateCanvas.SetActive(false);
			return u.gameObject;
		});
		Resources.Register("Menus/UpdateMenu", () =>
		{
			UpdateMenuScript m = Add<UpdateMenuScript>(new GameObject("UpdateMenu"));
			m.coins.AddComponent<AudioSource>();
			m.coinText.AddComponent<Text>();
			m.coins.SetActive(false);
			// ownPower and ownGauge are component fields, so their Animators go on the children
			// that Add created.
			m.ownPower.gameObject.AddComponent<Animator>();
			m.ownGauge.gameObject.AddComponent<Animator>();
			return m.gameObject;
		});
		Resources.Register("SubMenus/VersusMenu", () => Add<VersusMenuListener>(new GameObject("VersusMenu")).gameObject);
		Resources.Register("SubMenus/AlertDialog", () => Add<AlertDialogManager>(new GameObject("AlertDialog")).gameObject);
		Resources.Register("SubMenus/CoinsAlertDialog", () => Add<CoinsAlertDialog>(new GameObject("CoinsAlertDialog")).gameObject);
	}

	/// <summary>Boots, then opens the profile from the main menu as the edit-player button does.</summary>
	static UserProfileData OpenProfile(System.Action prefs = null)
	{
		// prefs runs inside Boot, after the menus are registered and before the profile opens, so
		// unlocked items or a saved current player are already in place when the profile reads
		// them.
		TestScene.Boot(() => { RegisterMenus(); prefs?.Invoke(); });
		GameObject.Find("MainMenu(Clone)").GetComponent<MainMenuListener>().editPlayerButtonClicked();
		// One frame lets the profile menu come up before its shared instance is read.
		Engine.RunFrame();
		return UserProfileData.Share;
	}

	/// <summary>
	/// The index follows the creation order in RegisterMenus: 0 is the player tab, 1 is the partner
	/// tab.
	/// </summary>
	static GameObject Tab(UserProfileData u, int i) => u.SET.transform.GetChild(i).gameObject;

	/// <summary>A horizontal drag from x0 to x1 within a frame, by mouse or by touch.</summary>
	static void Swipe(float x0, float x1, bool touch = false)
	{
		if (touch)
		{
			// Touches begin at x0 and end at x1, each in its own frame. The height stays at 300,
			// so the drag is purely horizontal.
			Input.SetTouches(new Touch { position = new Vector2(x0, 300f), phase = TouchPhase.Began });
			Engine.RunFrame();
			Input.SetTouches(new Touch { position = new Vector2(x1, 300f), phase = TouchPhase.Ended });
			Engine.RunFrame();
			// Touches are cleared afterwards, so later frames don't see a leftover touch.
			Input.SetTouches();
			return;
		}
		// The mouse button is held at x0 and released at x1.
		Input.SetMouse(new Vector3(x0, 300f, 0f), true);
		Engine.RunFrame();
		Input.SetMouse(new Vector3(x1, 300f, 0f), false);
		Engine.RunFrame();
	}

	static string Dialog<T>(System.Func<T, Text> label) where T : Component
	{
		// One frame lets the dialog opened by the previous call appear before it is searched for.
		Engine.RunFrame();
		return label(Object.FindObjectOfType<T>()).text;
	}

	[Fact]
	public void BrowsingShowsEachFightersModelLockPriceAndBars()
	{
		UserProfileData u = OpenProfile();
		// Fighter n is item Player(16 + n), so fighter 2 is 18. His 1750 health fills the profile
		// bar, which is scaled to 1750, so his fill amount is exactly 1.
		GameConstants.setHealth(18, 1750);
		Assert.Equal("1(Clone)", u.Player.name);
		Assert.True(u.locks[0].transform.parent.parent.GetComponent<Animator>().enabled);
		Assert.False(u.locks[0].activeSelf);
		Assert.True(u.locks[1].activeSelf);
		Assert.Equal("2", u.NumberOfAdds[1].text);
		// Fighter 1 starts with the defaults of 1000 health and 30 stamina, on scales of 1750 and
		// 70.
		Assert.Equal(1000f / 1750f, u.ownPower.fillAmount, 4);
		Assert.Equal(30f / 70f, u.ownGauge.fillAmount, 4);

		// A right-to-left mouse swipe brings fighter 2: locked, priced, his own bars, sliding in.
		Swipe(600f, 100f);
		Assert.Equal("2(Clone)", u.Player.name);
		Assert.True(u.LOCK.activeSelf);
		Assert.True(u.buyButton.activeSelf);
		Assert.False(u.okButton.activeSelf);
		Assert.Equal("500", u.itemCost.text);
		Assert.Equal(1f, u.ownPower.fillAmount);
		// Waiting 1.1 seconds lets the new model finish sliding in to its resting position.
		Engine.Run(1.1f);
		Assert.Equal(Vector3.zero, u.Player.transform.localPosition);

		// The partner tab shows partner 8 (free); a left-to-right touch swipe wraps to partner 14.
		u.ItemButtonClicked(Tab(u, 1));
		Assert.Equal("8(Clone)", u.Player.name);
		Assert.False(u.LOCK.activeSelf);
		Assert.True(u.okButton.activeSelf);
		Assert.True(Tab(u, 1).transform.GetChild(0).gameObject.activeSelf);
		Assert.False(Tab(u, 0).transform.GetChild(0).gameObject.activeSelf);
		// Swiping left to right from partner 8, the first partner, wraps around to the last one,
		// 14 (Player30).
		Swipe(100f, 600f, touch: true);
		Assert.Equal("14(Clone)", u.Player.name);
		Assert.Equal("2500", u.itemCost.text);
		Assert.Equal("Avatar14", Tab(u, 1).transform.GetChild(1).GetComponent<Image>().sprite.name);
		TestScene.NoErrors();
	}

	[Fact]
	public void BuyingAPartnerWithCoinsUnlocksHimOrSaysNotEnoughCoins()
	{
		UserProfileData u = OpenProfile();
		u.ItemButtonClicked(Tab(u, 1));
		// The starting balance is 500 coins, against a price of 2500.
		Swipe(100f, 600f);                 // partner 14 costs 2500; 500 coins held
		u.BuyButton();
		Assert.Equal("Not Enough Coins.", Dialog<AlertDialogManager>(d => d.descriptionLabel));
		Assert.Equal(500, GameConstants.getCoins());
		Assert.False(GameConstants.isItemUnlocked("Player30"));

		// The player tab swiped to fighter 4 (even): sold for his own price, not partner 14's.
		u.ItemButtonClicked(Tab(u, 0));
		// This sets the balance to 2000, and three swipes reach fighter 4 (Player20). After the
		// 800-coin partner the balance is 0, so fighter 4 cost 1200.
		GameConstants.updateCoins(2000);
		for (int i = 0; i < 3; i++) Swipe(600f, 100f);
		u.BuyButton();
		Assert.True(GameConstants.isItemUnlocked("Player20"));
		u.DisableBg();
		Engine.Run(1.1f);

		u.ItemButtonClicked(Tab(u, 1));
		Swipe(600f, 100f);
		Swipe(600f, 100f);
		Swipe(600f, 100f);                 // wraps to 8, then partner 10 for 800
		u.BuyButton();
		Assert.Equal(0, GameConstants.getCoins());
		Assert.Equal("0", HeaderMenuListener.Share.coinsLabel.text);
		Assert.True(GameConstants.isItemUnlocked("Player26"));
		Assert.False(u.LOCK.activeSelf);
		Assert.True(u.characterUnlockedModule.activeSelf);
		// The header is hidden while the unlock overlay is shown and comes back after DisableBg.
		Assert.False(UFEBridgeScript.instance.HeaderMenu.activeSelf);
		Engine.Run(1.1f);
		Assert.Contains(u.unlockSounds, s => s.activeSelf);
		u.DisableBg();
		Engine.Run(1.1f);
		Assert.False(u.characterUnlockedModule.activeSelf);
		Assert.True(UFEBridgeScript.instance.HeaderMenu.activeSelf);

		u.nameLabel.text = "Rocky";
		// OK saves the partner shown (26) and the name typed into nameLabel under both name keys.
		// The current player stays 17.
		u.okBtnClicked();
		Assert.Equal(26, GameConstants.getCurrentPlayer2());
		Assert.Equal(17, GameConstants.getCurrentPlayer());
		Assert.Equal("Rocky", GameConstants.getPlayerName());
		Assert.Equal("Rocky", GameConstants.getTempPlayerName());
		TestScene.NoErrors();
	}

	[Fact]
	public void TheSecondFinishedRewardedAdUnlocksTheFighterWhoIsThenChosen()
	{
		UserProfileData u = OpenProfile();
		// Two right-to-left swipes reach fighter 3 (Player19), who is locked, so the buy button is
		// shown.
		Swipe(600f, 100f);
		Swipe(600f, 100f);
		Assert.True(u.buyButton.activeSelf);

		// The rewarded video is made ready with a Finished result, so the next BuyButton plays an
		// ad that counts toward the unlock.
		MonetizationStandIn.MakeReady(AdConstants.unityRewardedVideoID, ShowResult.Finished);
		u.BuyButton();
		// One frame lets the ad result reach the menu.
		Engine.RunFrame();
		Assert.Equal(1, GameConstants.getAddNumber("TotalAdds3"));
		// The label counts down the ads still needed (2, 1, 0), while TotalAdds3 counts the ads
		// watched.
		Assert.Equal("1", u.NumberOfAdds[1].text);
		Assert.False(GameConstants.isItemUnlocked("Player19"));

		MonetizationStandIn.MakeReady(AdConstants.unityRewardedVideoID, ShowResult.Finished);
		u.BuyButton();
		Engine.RunFrame();
		Assert.Equal("0", u.NumberOfAdds[1].text);
		Assert.True(GameConstants.isItemUnlocked("Player19"));
		Assert.False(u.buyButton.activeSelf);
		Assert.True(u.characterUnlockedModule.activeSelf);
		// The ad unlock leaves the 500 coins untouched.
		Assert.Equal(500, GameConstants.getCoins());

		u.okBtnClicked();
		Assert.Equal(19, GameConstants.getCurrentPlayer());
		// The partner stays at the default 24, partner 8.
		Assert.Equal(24, GameConstants.getCurrentPlayer2());
		TestScene.NoErrors();
	}

	[Fact]
	public void UnlockAllFightersTakesAPaidPurchase()
	{
		UserProfileData u = OpenProfile();
		u.ItemButtonClicked(Tab(u, 1));
		Swipe(100f, 600f);                 // locked partner 14
		// No payment has been arranged, so this first purchase unlocks nothing.
		u.UnlockAllChar2();
		Assert.False(GameConstants.isItemUnlocked("Player18"));

		StoreStandIn.PayNext();
		u.UnlockAllChar2();
		Assert.Equal("You Unlocked All Characters", Dialog<AlertDialogManager>(d => d.descriptionLabel));
		// Items 17 to 30 cover all 14 fighters and partners.
		for (int id = 17; id <= 30; id++) Assert.True(GameConstants.isItemUnlocked("Player" + id));
		Assert.All(u.locks, l => Assert.False(l.activeSelf));
		Assert.False(u.unlockBtn.activeSelf);
		// After the refresh, only one model is under the model position.
		Assert.Equal(1, u.PlayerPostion.transform.childCount);
		Assert.False(u.LOCK.activeSelf);
		Assert.True(u.updateButton.activeSelf);
		Assert.Equal(Color.white, u.RAWIMAGE.GetComponent<RawImage>().color);
		Swipe(600f, 100f);                 // back on the player tab: fighter 2
		Assert.Equal("2(Clone)", u.Player.name);
		TestScene.NoErrors();
	}

	[Fact]
	public void ProfilePowerAndStaminaCost50CoinsForTheShownTab()
	{
		// Player25 is partner 9. Unlocking him before the profile opens lets his upgrades be sold
		// later.
		UserProfileData u = OpenProfile(() => GameConstants.unlockItem("Player25"));
		u.addPower();
		u.addStamina();
		// Each power purchase adds 100 health and each stamina purchase adds 10. At 50 coins
		// apiece, 500 drops to 400.
		Assert.Equal(1100, GameConstants.getHealth(17));
		Assert.Equal(40f, GameConstants.getStamina(17));
		Assert.Equal(1100f / 1750f, u.ownPower.fillAmount, 4);
		Assert.Equal(40f / 70f, u.ownGauge.fillAmount, 4);
		Assert.Equal("400", HeaderMenuListener.Share.coinsLabel.text);

		u.ItemButtonClicked(Tab(u, 1));
		Swipe(600f, 100f);                 // partner 9
		u.addPower();
		u.addStamina();
		Assert.Equal(1100, GameConstants.getHealthPartner(25));
		Assert.Equal(40f, GameConstants.getStaminaPartner(25));
		// 400 - 50 - 50 = 300.
		Assert.Equal(300, GameConstants.getCoins());

		// A full bar sells nothing; short of coins the dialog shows how many are missing.
		GameConstants.setStaminaPartner(25, 70f);
		u.ItemButtonClicked(Tab(u, 1));
		u.addStamina();
		Assert.Equal(300, GameConstants.getCoins());
		Assert.Equal(70f, GameConstants.getStaminaPartner(25));
		// 20 coins against a 50-coin power upgrade leaves 30 missing, the figure the dialog shows.
		GameConstants.updateCoins(20);
		u.addPower();
		Assert.Equal("30", Dialog<CoinsAlertDialog>(d => d.requiredCoinsLabel));
		Assert.Equal(1100, GameConstants.getHealthPartner(25));
		TestScene.NoErrors();
	}

	[Fact]
	public void UpgradeMenuFromTheVersusMenuDrawsOnTheTabsOwnBars()
	{
		TestScene.Boot(RegisterMenus);
		GameConstants.SetButtonNum(3);     // left by an earlier profile visit
		VersusMenuListener v = ((GameObject)Object.Instantiate(Resources.Load("SubMenus/VersusMenu"))).GetComponent<VersusMenuListener>();
		// This opens the upgrade menu on partner 8 (Player24) rather than the player.
		v.UpdateBtnPartner();
		Engine.RunFrame();
		UpdateMenuScript m = UpdateMenuScript.Share;
		Assert.Equal("8(Clone)", m.Player.name);
		m.addStamina();
		// On this route stamina goes from 30 to 33 for 100 coins (500 to 400). Only the versus
		// menu's partner gauge changes.
		Assert.Equal(33f, GameConstants.getStaminaPartner(24));
		Assert.Equal(33f / 70f, v.ownPartnerGauge.fillAmount, 4);
		Assert.Equal(30f / 70f, v.ownGauge.fillAmount, 4);
		Assert.Equal(400, GameConstants.getCoins());
		Engine.Run(0.7f);
		// Checked 0.7 seconds in, the coin text shows the amount just spent.
		Assert.Equal("-100", m.coinText.GetComponent<Text>().text);
		Engine.Run(0.5f);
		m.addPower();
		Assert.Equal(1100f / 1750f, v.ownPartnerhealth.fillAmount, 4);
		Assert.Equal(1000f / 1750f, v.ownhealth.fillAmount, 4);
		m.backButtonClicked();
		Engine.RunFrame();
		// The upgrade menu opened from the versus menu doesn't bring up the profile on the way
		// back.
		Assert.Null(GameObject.Find("PlayerSelectionMenu(Clone)"));

		v.UpdateBtn();
		Engine.RunFrame();
		Assert.Equal("1(Clone)", UpdateMenuScript.Share.Player.name);
		UpdateMenuScript.Share.addPower();
		Assert.Equal(1100, GameConstants.getHealth(17));
		Assert.Equal(1100f / 1750f, v.ownhealth.fillAmount, 4);
		// Power costs 50 here: two purchases take 400 to 300.
		Assert.Equal(300, GameConstants.getCoins());
		Engine.Run(1.2f);
		GameConstants.updateCoins(40);
		UpdateMenuScript.Share.addStamina();
		// 40 coins against a 100-coin stamina upgrade leaves 60 missing.
		Assert.Equal("60", Dialog<CoinsAlertDialog>(d => d.requiredCoinsLabel));
		Assert.Equal(30f, GameConstants.getStamina(17));
		UpdateMenuScript.Share.okBtnClicked();
		Engine.Run(1.1f);
		Assert.Equal(17, GameConstants.getCurrentPlayer());
		Assert.Null(GameObject.Find("UpdateMenu(Clone)"));
		TestScene.NoErrors();
	}

	[Fact]
	public void UpgradeMenuFromTheProfileChargesWithoutTheVersusMenuAndOkReturns()
	{
		UserProfileData u = OpenProfile();
		// A stamina of 70 fills its bar, so the stamina purchase below is refused.
		GameConstants.setStamina(17, 70f);
		u.UpdateMenu();
		Engine.RunFrame();
		UpdateMenuScript m = UpdateMenuScript.Share;
		// Opening the upgrade menu from the profile closes the profile, and OK brings it back.
		Assert.Null(GameObject.Find("PlayerSelectionMenu(Clone)"));
		Assert.Equal("1(Clone)", m.Player.name);
		Assert.Equal(1000f / 1750f, m.ownPower.fillAmount, 4);

		m.addStamina();                        // full bar: refused
		Assert.Equal(500, GameConstants.getCoins());
		m.addPower();
		Assert.Equal(1100, GameConstants.getHealth(17));
		Assert.Equal(1100f / 1750f, m.ownPower.fillAmount, 4);
		Assert.Equal(450, GameConstants.getCoins());
		TestScene.NoErrors();

		m.okBtnClicked();
		Engine.Run(1.1f);
		Assert.Equal(17, GameConstants.getCurrentPlayer());
		Assert.Null(GameObject.Find("UpdateMenu(Clone)"));
		Assert.NotNull(GameObject.Find("PlayerSelectionMenu(Clone)"));
		TestScene.NoErrors();
	}

	[Fact]
	public void UpgradeButtonMenuAndPanelFollowTheFighterShown()
	{
		UserProfileData u = OpenProfile(() => { GameConstants.saveCurrentPlayer(19); GameConstants.unlockItem("Player19"); });
		u.updateCanvas.SetActive(true);
		u.updateCanvas.GetComponent<UpdatePlayerScript>().addPower();
		// The panel upgrades the saved current player, 19, not fighter 1.
		Assert.Equal(1100, GameConstants.getHealth(19));
		u.PlayerMenu();

		Swipe(100f, 600f);                 // locked fighter 2: no Upgrade; owned partner 8: Upgrade
		u.ItemButtonClicked(Tab(u, 1));
		Assert.True(u.updateButton.activeSelf);
		u.ItemButtonClicked(Tab(u, 0));
		Assert.False(u.updateButton.activeSelf);
		// Setting exactly 500 coins pays fighter 2's price of 500.
		GameConstants.updateCoins(500);
		u.BuyButton();
		Assert.True(GameConstants.isItemUnlocked("Player18"));
		u.DisableBg();
		Engine.Run(1.1f);

		u.UpdateMenu();
		Engine.RunFrame();
		UpdateMenuScript m = UpdateMenuScript.Share;
		Assert.Equal("2(Clone)", m.Player.name);
		Assert.Equal(1f, m.Player.GetComponent<Animator>().GetFloat("Blend"));   // fighter 2's action, as the versus route plays it
		// 50 coins pay for exactly one power upgrade.
		GameConstants.updateCoins(50);
		m.addPower();
		Assert.Equal(1100, GameConstants.getHealth(18));
		m.okBtnClicked();
		Engine.Run(1.1f);
		Assert.Equal(18, GameConstants.getCurrentPlayer());
		TestScene.NoErrors();
	}

	[Fact]
	public void UpgradePanelSellsPowerAndStaminaThenGoesBack()
	{
		UserProfileData u = OpenProfile();
		UpdatePlayerScript p = u.updateCanvas.GetComponent<UpdatePlayerScript>();
		u.updateCanvas.SetActive(true);
		// The panel uses larger scales than the menus: 5000 for health and 100 for stamina.
		Assert.Equal(1000f / 5000f, p.ownPower.fillAmount, 4);
		p.addPower();
		p.addStamina();
		Assert.Equal(1100, GameConstants.getHealth(17));
		// Stamina rises by 5 here. Power costs 50 and stamina 100, so 500 drops to 350.
		Assert.Equal(35f, GameConstants.getStamina(17));
		Assert.Equal(1100f / 5000f, p.ownPower.fillAmount, 4);
		Assert.Equal(35f / 100f, p.ownGauge.fillAmount, 4);
		Assert.Equal("350", HeaderMenuListener.Share.coinsLabel.text);

		GameConstants.setHealth(17, 5000);
		// The canvas is switched off and on after the health is set to the 5000 maximum, before
		// the purchase below is refused.
		u.updateCanvas.SetActive(false);
		u.updateCanvas.SetActive(true);
		p.addPower();                          // full bar: refused
		Assert.Equal(350, GameConstants.getCoins());
		GameConstants.updateCoins(30);
		p.addStamina();
		// 30 coins against a 100-coin stamina upgrade leaves 70 missing.
		Assert.Equal("70", Dialog<CoinsAlertDialog>(d => d.requiredCoinsLabel));

		p.backButtonClicked();
		Engine.RunFrame();
		// Back goes to the main menu and removes the profile.
		Assert.NotNull(GameObject.Find("MainMenu(Clone)"));
		Assert.Null(GameObject.Find("PlayerSelectionMenu(Clone)"));
		TestScene.NoErrors();
	}
}
