/*
 * Covers the flow from the mode select through the level list, the combo loadout and preview and
 * the versus menu to the start of a fight. Start boots a returning player's game with a given
 * count of won levels and rebuilds the shared move list. It also registers builders that make each
 * menu as a bare object holding only the fields its script uses. Open<T> instantiates one and runs
 * a frame, Find looks up clones by name, and Alert reads and closes the current alert. Tests then
 * call handlers, run frames and assert on stored values, on static UFE and bridge state, and on
 * found objects.
 */
using System;
using System.Linq;
using Xunit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using I2.Loc;

/// <summary>Mode select, daily challenge, levels, combo loadout and preview, versus menu, fight start.</summary>
public class ModeTests
{
	/// <summary>
	/// Every Start rebuilds this list and the combo menu builder hands it to each loadout, so tests
	/// can check what the loadout writes into a move. Start must therefore run before a combo menu
	/// is opened.
	/// </summary>
	static MoveInfo[] moves;

	// ---------- the menus' prefabs (only the objects and fields the scripts touch) ----------

	/// <summary>Booted game of a player past the tutorial, with `levels` map levels open and the menus registered.</summary>
	static void Start(int levels = 1)
	{
		TestScene.Boot();
		// FirstPlay 2 marks the tutorial as done, so the menus open in their normal state.
		PlayerPrefs.SetInt("FirstPlay", 2);
		GameConstants.setUnlockedItems(levels);
		// Combo n's move; combo 3 has a reaction of the opponent.
		moves = new MoveInfo[4];
		for (int i = 0; i < 4; i++)
		{
			moves[i] = ScriptableObject.CreateInstance<MoveInfo>();
			moves[i].animationClip = new AnimationClip { name = "Combo" + (i + 1) };
		}
		// The third combo's move gets an opponent override, which is why its preview plays a
		// reaction on the partner.
		moves[2].opponentOverride = new[] { new OpponentOverride { move = moves[0] } };
		Resources.Register("Menus/EpisodeMenu", EpisodeMenu);
		Resources.Register("Menus/LevelsMenu", LevelsMenu);
		Resources.Register("Menus/ComboSelectionMenu", ComboMenu);
		Resources.Register("Menus/ComboShow", ComboShow);
		Resources.Register("Menus/VersusMenu", VersusMenu);
		// The same builder serves both paths, since the versus menu is loaded from either one.
		Resources.Register("SubMenus/VersusMenu", VersusMenu);
		Resources.Register("SubMenus/AlertDialog", () => { var a = new GameObject("AlertDialog").AddComponent<AlertDialogManager>(); a.descriptionLabel = Add<Text>(a.gameObject, "Label"); return a.gameObject; });
		// Menus the flow only needs to see opened are bare objects named after the segment after
		// the slash.
		foreach (string p in new[] { "Menus/SuddenDeathTournament", "SubMenus/WarmUpPlayersMenuBoxing", "SubMenus/KnockoutDialog" })
			Resources.Register(p, () => new GameObject(p.Split('/')[1]));
	}

	static GameObject Go(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		// Passing false to SetParent keeps the local transform as created, under the new parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component { return Go(parent, name, typeof(T)).GetComponent<T>(); }

	static GameObject EpisodeMenu()
	{
		EpisodeMenuScript m = new GameObject("EpisodeMenu").AddComponent<EpisodeMenuScript>();
		GameObject root = m.gameObject;
		m.PlayerPostion = Go(root, "PlayerPosition");
		// Order matters: index 0 is the daily lock, 1 the infinite lock and 2 the knockout lock,
		// as the tests read them.
		m.locks = new[] { Go(root, "DailyLock"), Go(root, "InfiniteLock"), Go(root, "KOLock") };
		m.dailyChallengeButton = Go(root, "Daily", typeof(Button), typeof(Image));
		m.layer = Go(root, "Layer", typeof(Image));
		m.remainingTime = Go(m.dailyChallengeButton, "Time", typeof(Text), typeof(Localize), typeof(Animator)).GetComponent<Text>();
		m.unlockModesBtn = Go(root, "UnlockModes");
		return root;
	}

	static GameObject LevelsMenu()
	{
		LevelsMenuListener m = new GameObject("LevelsMenu").AddComponent<LevelsMenuListener>();
		m.unlockLevelBtn = Go(m.gameObject, "UnlockAll");
		return m.gameObject;
	}

	/// <summary>Cells "Cell1".."Cell4" each holding item "n" and a lock; slots "0".."2" each with a hidden frame.</summary>
	static GameObject ComboMenu()
	{
		ComboSelectionMenuListener m = new GameObject("ComboSelectionMenu").AddComponent<ComboSelectionMenuListener>();
		GameObject root = m.gameObject;
		m.PlayerMoves = moves;
		m.SelectCells = new GameObject[4];
		m.locks = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			m.SelectCells[i] = Go(root, "Cell" + (i + 1), typeof(Image), typeof(DragAndDropCell));
			m.SelectCells[i].GetComponent<DragAndDropCell>().enabled = false; // Start enables the unlocked
			// Each item is named by its combo number "1".."4", the name the loadout checks read
			// back.
			Go(m.SelectCells[i], "" + (i + 1), typeof(DragAndDropItem));
			m.locks[i] = Go(m.SelectCells[i], "Lock");
		}
		m.finalCells = new GameObject[3];
		for (int i = 0; i < 3; i++)
			Go(m.finalCells[i] = Go(root, "" + i, typeof(DragAndDropCell)), "Frame").SetActive(false);
		m.TutorialImage = Go(root, "Tutorial");
		Go(m.TutorialImage, "Hint1");
		Go(m.TutorialImage, "Hint2");
		m.DoneButton = Go(root, "Done");
		m.doneButtonArrow = Go(root, "DoneArrow");
		m.unlockAllBtn = Go(root, "UnlockAll");
		return root;
	}

	static GameObject ComboShow()
	{
		ComboShowListener s = new GameObject("ComboShow").AddComponent<ComboShowListener>();
		s.PlayerPostion = Go(s.gameObject, "PlayerPosition");
		s.PartnerPostion = Go(s.gameObject, "PartnerPosition");
		s.buyButton = Go(s.gameObject, "Buy");
		s.PriceText = Add<Text>(s.gameObject, "Price");
		return s.gameObject;
	}

	static GameObject VersusMenu()
	{
		VersusMenuListener v = new GameObject("VersusMenu").AddComponent<VersusMenuListener>();
		GameObject root = v.gameObject;
		v.player1Name = Add<Text>(root, "P1");
		v.player2Name = Add<Text>(root, "P2");
		v.instructionText = Add<Text>(root, "Instruction");
		v.UpdateCoinstatus = Add<Text>(root, "Price");
		v.ownhealth = Add<Image>(root, "OwnHealth");
		v.ownGauge = Add<Image>(root, "OwnGauge");
		v.ownPartnerhealth = Add<Image>(root, "PartnerHealth");
		v.ownPartnerGauge = Add<Image>(root, "PartnerGauge");
		v.enemyHealth = Add<Image>(root, "EnemyHealth");
		v.enemyGauge = Add<Image>(root, "EnemyGauge");
		v.enemyPartnerHealth = Add<Image>(root, "EnemyPartnerHealth");
		v.enemyPartnerGauge = Add<Image>(root, "EnemyPartnerGauge");
		return root;
	}

	/// <summary>Instantiates the registered prefab (Awake, OnEnable) and runs a frame (Start, Update, LateUpdate).</summary>
	static T Open<T>(string path) where T : Component
	{
		// The cast is needed because Instantiate on a loaded Object returns an Object.
		T script = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(path))).GetComponent<T>();
		Engine.RunFrame();
		return script;
	}

	static GameObject Find(string name) { return GameObject.Find(name + "(Clone)"); }

	/// <summary>The text of the alert dialog shown, which the player then closes.</summary>
	static string Alert()
	{
		GameObject dialog = Find("AlertDialog");
		// Destroy takes effect only at the end of the frame, so the label can still be read
		// afterwards. Removing the dialog keeps a later Find from picking up this one.
		UnityEngine.Object.Destroy(dialog);
		return dialog.GetComponent<AlertDialogManager>().descriptionLabel.text;
	}

	// ---------- mode select ----------

	[Theory]
	[InlineData(4, false)]
	[InlineData(5, true)]
	public void InfiniteModeOpensAfterFiveLevelsWon(int levels, bool open)
	{
		Start(levels);
		EpisodeMenuScript menu = Open<EpisodeMenuScript>("Menus/EpisodeMenu");
		// With 4 levels the infinite lock stays and with 5 it opens. The knockout lock stays up in
		// both cases, since fewer than 10 levels are won.
		Assert.Equal(!open, menu.locks[1].activeSelf);
		Assert.True(menu.locks[2].activeSelf);
		Assert.NotNull(menu.PlayerPostion.transform.Find("1(Clone)"));
		// 3 selects the infinite battle. When it is open, the loadout opens and the mode select is
		// hidden; otherwise the alert shows and the mode select stays.
		menu.comboSelectionMenu(3);
		Engine.RunFrame();
		Assert.Equal(open, Find("ComboSelectionMenu") != null);
		Assert.Equal(!open, menu.gameObject.activeSelf);
		if (!open)
		{
			string locked = "You have to first complete 5 levels in Level Mode to unlock Infinite Battle";
			Assert.Equal(locked, Alert());
			// The infinite battle button says the same and leaves the team in the scene.
			GameObject partner = new GameObject("Partner") { tag = "PlayerPartner" };
			menu.multiEnemiesButtonClicked();
			Engine.RunFrame();
			Assert.Equal(locked, Alert());
			Assert.True(partner != null);
		}
		TestScene.NoErrors();
	}

	[Fact]
	public void BoughtUnlockAllModesOpensKnockoutBeforeTenLevels()
	{
		Start(5);
		EpisodeMenuScript menu = Open<EpisodeMenuScript>("Menus/EpisodeMenu");
		// With no payment queued the purchase does not go through. The knockout entry still
		// refuses with 5 levels, and the unlock button stays shown.
		menu.UnlockAllModes2();
		menu.GoToCareerModeScreen();
		Engine.RunFrame();
		Assert.Equal("You have to first complete 10 levels in Level Mode to unlock KO Mode", Alert());
		Assert.Null(Find("SuddenDeathTournament"));
		Assert.True(menu.unlockModesBtn.activeSelf);

		// PayNext lets the following purchase succeed. After that, knockout opens with only 5
		// levels won, sets modeId 4 and replaces the mode select.
		UnityEngine.Purchasing.StoreStandIn.PayNext();
		menu.UnlockAllModes2();
		Engine.RunFrame();
		Assert.Equal("You Unlocked All Modes", Alert());
		Assert.False(menu.unlockModesBtn.activeSelf);
		menu.GoToCareerModeScreen();
		Engine.RunFrame();
		Assert.Equal(GameMode.KnockoutMode, UFE.gameMode);
		Assert.Equal(4, GameConstants.modeId);
		Assert.NotNull(Find("SuddenDeathTournament"));
		Assert.Null(Find("EpisodeMenu"));

		// The tournament opens the loadout; done leads to the versus menu.
		Open<ComboSelectionMenuListener>("Menus/ComboSelectionMenu").DoneButtonClicked();
		Engine.RunFrame();
		Assert.NotNull(Find("VersusMenu"));
		TestScene.NoErrors();
	}

	[Fact]
	public void LevelModeOpensTheLevelsMenu()
	{
		Start();
		EpisodeMenuScript menu = Open<EpisodeMenuScript>("Menus/EpisodeMenu");
		// 1 selects level mode: modeId becomes 1, the levels menu opens, and the preview fighter
		// is removed from the hidden mode select.
		menu.comboSelectionMenu(1);
		Engine.RunFrame();
		Assert.Equal(1, GameConstants.modeId);
		Assert.NotNull(Find("LevelsMenu"));
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal(0, menu.PlayerPostion.transform.childCount);
		TestScene.NoErrors();
	}

	// ---------- daily challenge ----------

	[Fact]
	public void DailyChallengeDueRollsTheEnemiesOnceAndStartsTheDailyFight()
	{
		Start();
		EpisodeMenuScript menu = Open<EpisodeMenuScript>("Menus/EpisodeMenu");
		// With no PlayDate stored the challenge is due: the button is usable, the label reads
		// "Play!!" and the daily counter is 1.
		Assert.True(menu.dailyChallengeButton.GetComponent<Button>().interactable);
		Assert.False(menu.locks[0].activeSelf);
		Assert.Equal("Play!!", menu.remainingTime.text);
		Assert.Equal(1, GameConstants.getDailyCounter());
		// The enemy is rolled from 1 to 7 and the partner from 8 to 14.
		Assert.InRange(GameConstants.getDailyEnemy(), 1, 7);
		Assert.InRange(GameConstants.getDailyEnemyPartner(), 8, 14);
		// The rolled pair is overwritten and a second of frames is run; the values are unchanged,
		// so no new roll replaces them while the menu is open.
		GameConstants.setDailyEnemy(3);
		GameConstants.setDailyEnemyPartner(10);
		Engine.Run(1f);
		Assert.Equal(3, GameConstants.getDailyEnemy());
		Assert.Equal(10, GameConstants.getDailyEnemyPartner());

		menu.comboSelectionMenu(2);
		Engine.RunFrame();
		Find("ComboSelectionMenu").GetComponent<ComboSelectionMenuListener>().DoneButtonClicked();
		Engine.RunFrame();
		Assert.Equal(GameMode.DailyChallenge, UFE.gameMode);
		Assert.Null(Find("EpisodeMenu"));
		// The versus menu names enemy 3, and both rolled fighters get 1450 life points for the
		// daily fight.
		Assert.Equal("Fighter 3", Find("VersusMenu").GetComponent<VersusMenuListener>().player2Name.text);
		Assert.Equal(1450, UFE.config.characters[3].lifePoints);
		Assert.Equal(1450, UFE.config.characters[10].lifePoints);
		Assert.Equal(1, GameConstants.getDailyChallengePlayed());
		Assert.Contains(Analytics.Events, e => e.name == "Daily");
		TestScene.NoErrors();
	}

	[Fact]
	public void DailyChallengePlayedTodayShowsThePaddedCountdown()
	{
		Start();
		// Played 18:56:50 ago: 5:03:10 less the part of a second gone by are left.
		PlayerPrefs.SetString("PlayDate", DateTime.Now.AddHours(-18).AddMinutes(-56).AddSeconds(-50).ToString());
		EpisodeMenuScript menu = Open<EpisodeMenuScript>("Menus/EpisodeMenu");
		// Hours are padded to two digits, as "05" shows.
		Assert.Matches("^05:03:0[89]$", menu.remainingTime.text);
		Assert.True(menu.locks[0].activeSelf);
		Assert.False(menu.dailyChallengeButton.GetComponent<Button>().interactable);
		// A challenge played today keeps the lock up, the button unusable and the daily counter at
		// 0.
		Assert.Equal(0, GameConstants.getDailyCounter());
		TestScene.NoErrors();
	}

	// ---------- levels ----------

	[Fact]
	public void OnlyAnUnlockedLevelIsPlayedAndUnlockAllOpensThemAll()
	{
		Start(3);
		LevelsMenuListener levels = Open<LevelsMenuListener>("Menus/LevelsMenu");
		// With 3 levels won, level 4 is locked, so the press does nothing and the levels menu
		// stays.
		levels.LevelButtonClicked(4);
		Engine.RunFrame();
		Assert.Null(Find("ComboSelectionMenu"));
		Assert.NotNull(Find("LevelsMenu"));
		levels.UnlockAllLevels();
		// Unlocking all sets the count to 30. Level 4 can then be played: MapLevelNo and the
		// clicked button both become 4, and the loadout replaces the levels menu.
		Assert.Equal(30, GameConstants.getUnlockedItems());
		levels.LevelButtonClicked(4);
		Engine.RunFrame();
		Assert.Equal(4, GameConstants.MapLevelNo);
		Assert.Equal(4, LevelsMenuListener.Share.CurrentbuttonClicked);
		Assert.NotNull(Find("ComboSelectionMenu"));
		Assert.Null(Find("LevelsMenu"));
		TestScene.NoErrors();
	}

	// ---------- combo loadout ----------

	[Fact]
	public void ComboLoadoutStoresTheSlotsAndRestoresThemOnReopening()
	{
		Start();
		GameConstants.modeId = 1;
		GameConstants.MapLevelNo = 4;
		// Combo 3 is bought and placed in slot 0 before the menu opens, so the menu's start-up
		// must restore it there.
		GameConstants.unlockItem("Combo3");
		GameConstants.unlockComboSelect(0, 3);
		ComboSelectionMenuListener menu = Open<ComboSelectionMenuListener>("Menus/ComboSelectionMenu");
		Assert.Equal("3", menu.finalCells[0].transform.GetChild(0).name);
		// Combo 3's item has moved from its cell into slot 0, leaving the cell empty, while slot 1
		// holds only its frame.
		Assert.Null(menu.SelectCells[2].GetComponent<DragAndDropCell>().GetItem());
		Assert.Equal(1, menu.finalCells[1].transform.childCount);
		// Combo 1 is open from the start and combo 2 is locked; a filled slot makes the done
		// button show.
		Assert.False(menu.locks[0].activeSelf);
		Assert.True(menu.locks[1].activeSelf);
		Assert.True(menu.DoneButton.activeSelf);

		// Buying combo 2 takes 50 of the 500 coins a fresh store holds, leaving 450. It also
		// unlocks and enables the cell and turns it white.
		menu.unlockCombo(menu.SelectCells[1].transform.GetChild(0).gameObject);
		Assert.Equal(450, GameConstants.getCoins());
		Assert.True(GameConstants.isComboUnlocked("Combo2"));
		Assert.False(menu.locks[1].activeSelf);
		Assert.Equal("450", HeaderMenuListener.Share.coinsLabel.text);
		Assert.True(menu.SelectCells[1].GetComponent<DragAndDropCell>().enabled);
		Assert.Equal(Color.white, menu.SelectCells[1].GetComponent<Image>().color);

		menu.DoneButtonClicked();
		Engine.RunFrame();
		// Done stores the slots as combo numbers with 0 for empty, here 3, 0, 0, and gives combo
		// 3, in slot 0, move number 1.
		Assert.Equal(new[] { 3, 0, 0 }, new[] { 0, 1, 2 }.Select(GameConstants.getunlockComboSelect));
		Assert.Equal(1, moves[2].movenumber);
		Assert.Equal(GameMode.MapMode, UFE.gameMode);
		Assert.Null(Find("ComboSelectionMenu"));

		// Back from the versus menu reopens the loadout as it was left.
		Find("VersusMenu").GetComponent<VersusMenuListener>().backButtonClicked();
		Engine.RunFrame();
		menu = Find("ComboSelectionMenu").GetComponent<ComboSelectionMenuListener>();
		Assert.Equal("3", menu.finalCells[0].transform.GetChild(0).name);
		TestScene.NoErrors();
	}

	[Fact]
	public void EmptyLoadoutHidesDone()
	{
		Start();
		ComboSelectionMenuListener menu = Open<ComboSelectionMenuListener>("Menus/ComboSelectionMenu");
		Assert.False(menu.DoneButton.activeSelf);
		// Each slot holds only its hidden frame, so no combo is chosen and done stays hidden.
		Assert.All(menu.finalCells, c => Assert.Equal(1, c.transform.childCount));
		// UnlockAllCombos clears every lock, enables every cell and hides its own button.
		menu.UnlockAllCombos();
		Assert.All(menu.locks, l => Assert.False(l.activeSelf));
		Assert.All(menu.SelectCells, c => Assert.True(c.GetComponent<DragAndDropCell>().enabled));
		Assert.False(menu.unlockAllBtn.activeSelf);
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData(1, "LevelsMenu")]
	[InlineData(2, "EpisodeMenu")]
	[InlineData(3, "EpisodeMenu")]
	[InlineData(4, "SuddenDeathTournament")]
	public void LoadoutBackGoesToTheModesMenu(int mode, string screen)
	{
		Start();
		GameConstants.modeId = mode;
		// modeId picks the screen that back returns to: 1 the levels menu, 2 and 3 the mode
		// select, 4 the knockout tournament.
		Open<ComboSelectionMenuListener>("Menus/ComboSelectionMenu").back();
		Engine.RunFrame();
		Assert.NotNull(Find(screen));
		Assert.Null(Find("ComboSelectionMenu"));
		TestScene.NoErrors();
	}

	// ---------- combo preview ----------

	[Fact]
	public void ComboPreviewPlaysTheMoveAndSellsTheCombo()
	{
		Start();
		ComboSelectionMenuListener menu = Open<ComboSelectionMenuListener>("Menus/ComboSelectionMenu");
		// Pressing combo 3's item opens the preview at a price of 50 and hides the loadout.
		menu.ComboButtonClicked(menu.SelectCells[2].transform.GetChild(0).gameObject);
		Engine.RunFrame();
		ComboShowListener show = Find("ComboShow").GetComponent<ComboShowListener>();
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal("50", show.PriceText.text);
		Assert.True(show.buyButton.activeSelf);
		Assert.Equal("MoveAction", show.PlayerPostion.transform.GetChild(0).GetComponent<Animator>().PlayedState);
		// Combo 3's opponent override makes the partner play the reaction while the player plays
		// the action.
		Assert.Equal("MoveReaction", show.PartnerPostion.transform.GetChild(0).GetComponent<Animator>().PlayedState);

		// updateCoins sets the balance, and 40 is below the price of 50, so the alert shows and
		// nothing is bought. With 100, the purchase leaves 50, closes the preview and shows the
		// loadout again without combo 3's lock.
		GameConstants.updateCoins(40);
		show.unlockCombo();
		Engine.RunFrame();
		Assert.Equal("Not Enough Coins.", Alert());
		Assert.False(GameConstants.isComboUnlocked("Combo3"));

		GameConstants.updateCoins(100);
		show.unlockCombo();
		Engine.RunFrame();
		Assert.True(GameConstants.isComboUnlocked("Combo3"));
		Assert.Equal("50", HeaderMenuListener.Share.coinsLabel.text);
		Assert.False(menu.locks[2].activeSelf);
		Assert.True(menu.gameObject.activeSelf);
		Assert.Null(Find("ComboShow"));
		TestScene.NoErrors();
	}

	// ---------- versus menu ----------

	[Fact]
	public void QuickStartVersusMenuShowsTheLevelsOpponentsAndSellsPower()
	{
		Start();
		GameConstants.MapLevelNo = 4;
		Open<EpisodeMenuScript>("Menus/EpisodeMenu").quickStartButtonClicked();
		Engine.RunFrame();
		VersusMenuListener v = Find("VersusMenu").GetComponent<VersusMenuListener>();
		// At level 4 the enemy is 4 and the partner 11, seven higher. Both get 450 life points,
		// and the bars show them against 1750 beside the player's 1000.
		Assert.Equal((4, 11), (UFEBridgeScript.instance.enemyIndex, UFEBridgeScript.instance.enemy2Index));
		Assert.Equal("Fighter 4", v.player2Name.text);
		Assert.Equal("4(Clone)", GameObject.FindGameObjectWithTag("Player2").name);
		Assert.Equal(450, UFE.config.characters[4].lifePoints);
		Assert.Equal(450, UFE.config.characters[11].lifePoints);
		Assert.Equal(450 / 1750f, v.enemyHealth.fillAmount, 4);
		Assert.Equal(1000 / 1750f, v.ownhealth.fillAmount, 4);
		Assert.Equal("100", v.UpdateCoinstatus.text);

		// Power costs 100 coins. Buying it raises fighter 17's health from 1000 to 1100, lowers
		// the coins from 500 to 400 and raises the next price to 110.
		v.addPower();
		Assert.Equal(1100, GameConstants.getHealth(17));
		Assert.Equal(400, GameConstants.getCoins());
		Assert.Equal("110", v.UpdateCoinstatus.text);

		// FirstPlay 1 makes the next match open the warm-up menu, which sets FirstPlay back to 2.
		// The bought 1100 life reaches player 1's character.
		PlayerPrefs.SetInt("FirstPlay", 1);
		v.nextMatchButtonClicked();
		Engine.RunFrame();
		Assert.NotNull(Find("WarmUpPlayersMenuBoxing"));
		Assert.Equal(2, PlayerPrefs.GetInt("FirstPlay"));
		Assert.Null(Find("VersusMenu"));
		Assert.Equal(1100, UFE.config.player1Character.lifePoints);
		TestScene.NoErrors();
	}

	[Fact]
	public void VersusMenuHealthAndStaminaBuysFromTheStoredValuesOnAwakesBars()
	{
		Start();
		VersusMenuListener v = Open<VersusMenuListener>("SubMenus/VersusMenu");
		v.addHealth();
		v.addStamina();
		// Each purchase adds to the stored values: health goes from 1000 to 1100 out of 1750, and
		// stamina reaches 40 out of 70. addHealth2 then adds a further 100, reaching 1200.
		Assert.Equal((1100 / 1750f, 40f, 40 / 70f), (v.ownhealth.fillAmount, GameConstants.getStamina(17), v.ownGauge.fillAmount));
		v.addHealth2();
		Assert.Equal((1200, 1200 / 1750f), (GameConstants.getHealth(17), v.ownhealth.fillAmount));
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData(GameMode.MapMode, 2, 9, 350)]         // levels 1 and 2 share row 30
	[InlineData(GameMode.KnockoutMode, 2, null, 610)] // the knockout match number picks the enemy
	[InlineData(GameMode.VersusMode, 15, null, 1750)] // enemy 1 is the player's fighter: 15 stands in
	public void VersusMenuOpponentsAndTheirLifeByMode(GameMode mode, int enemy, int? partner, int life)
	{
		Start();
		GameConstants.MapLevelNo = 2;
		UFEGameConstants.setKnockoutMatchNumber(2);
		// Knockout is entered through the bridge so that match number 2 picks the enemy; the other
		// modes are set directly.
		if (mode == GameMode.KnockoutMode) UFEBridgeScript.instance.GoToKnockoutModeScreen();
		else UFE.gameMode = mode;
		Open<VersusMenuListener>("SubMenus/VersusMenu");
		Assert.Equal(enemy, UFEBridgeScript.instance.enemyIndex);
		if (partner != null) Assert.Equal(partner, UFEBridgeScript.instance.enemy2Index);
		Assert.Equal(life, UFE.config.characters[enemy].lifePoints);
		TestScene.NoErrors();
	}

	// ---------- enemy preview and fight start ----------

	[Fact]
	public void EnemyPreviewCyclesAndSkipsThePlayersFighter()
	{
		Start();
		VersusMenuListener v = Open<VersusMenuListener>("SubMenus/VersusMenu");
		// From index 4, up wraps to 0 and down returns to 4. From 0, up lands on 15, and only one
		// Player2 preview stays in the scene.
		UFEBridgeScript.instance.enemyIndex = 4;
		v.changeEnemyIndexUp();
		Assert.Equal(0, UFEBridgeScript.instance.enemyIndex);
		v.changeEnemyIndexDown();
		Engine.RunFrame();
		Assert.Equal("Fighter 4", v.player2Name.text);
		Assert.Equal("4(Clone)", GameObject.FindGameObjectWithTag("Player2").name);
		UFEBridgeScript.instance.enemyIndex = 0;
		v.changeEnemyIndexUp();
		Engine.RunFrame();
		Assert.Equal("Fighter 15", v.player2Name.text);
		Assert.Single(GameObject.FindGameObjectsWithTag("Player2"));
		TestScene.NoErrors();
	}

	[Fact]
	public void FightStartsWithTheChosenFighters()
	{
		Start();
		GameConstants.MapLevelNo = 4;
		// Fighter 17's stored health of 1200 must reach player 1's character when the fight
		// begins.
		GameConstants.setHealth(17, 1200);
		UFE.gameMode = GameMode.MapMode;
		Open<VersusMenuListener>("SubMenus/VersusMenu");
		CharacterInfoEditor.CharacterInfo p1 = null, p2 = null;
		// OnGameBegin hands over the two characters the fight starts with, which are checked
		// against the config below.
		UFE.OnGameBegin += (a, b, stage) => { p1 = a; p2 = b; };
		UFEBridgeScript.instance.selectEnemy();
		UFEBridgeScript.instance.fightMenuCalled();
		Assert.Same(UFE.config.player1Character, p1);
		Assert.Same(UFE.config.player2Character, p2);
		Assert.Same(UFE.config.characters[17].characterPrefab, p1.characterPrefab);
		Assert.Equal(1200, p1.lifePoints);
		Assert.Equal("Fighter 4", p2.characterName);
		Assert.Equal(450, p2.lifePoints);
		// ControlsScript.Share's myInfo is the same object as player 2's character.
		Assert.Same(p2, ControlsScript.Share.myInfo);
		Assert.NotNull(GameObject.Find("Game"));
		TestScene.NoErrors();
	}

	[Fact]
	public void InfiniteLoadoutDoneStartsTheFightAgainstThePairNotClashing()
	{
		// 5 won levels open the infinite battle, and mode 3 opens its loadout, whose done button
		// starts the fight within a frame.
		Start(5);
		Open<EpisodeMenuScript>("Menus/EpisodeMenu").comboSelectionMenu(3);
		Engine.RunFrame();
		bool begun = false;
		UFE.OnGameBegin += (a, b, stage) => begun = true;
		Find("ComboSelectionMenu").GetComponent<ComboSelectionMenuListener>().DoneButtonClicked();
		Engine.RunFrame();
		Assert.True(begun);
		Assert.Equal(GameMode.MultiEnimies, UFE.gameMode);
		// The first pair (1, 8) is the player's own team (17, 24): row 7 stands in.
		Assert.Equal("Fighter 15", UFE.config.player2Character.characterName);
		Assert.Equal(16, UFEBridgeScript.instance.enemy2Index);
		// The best infinite level rises to 1 on this first battle, and the InfiniteEnemies event
		// is logged.
		Assert.Equal(1, GameConstants.getMaximumInfinteLevelPlayed());
		Assert.Contains(Analytics.Events, e => e.name == "InfiniteEnemies");
		Assert.Null(Find("EpisodeMenu"));
		TestScene.NoErrors();
	}

	[Fact]
	public void BridgeOpensTheMapAndKnockoutScreens()
	{
		Start();
		UFEBridgeScript.instance.GoToMapModeScreen();
		// The map screen sets MapMode with player 2 as CPU and opens the levels menu; the knockout
		// call opens the knockout dialog.
		UFEBridgeScript.instance.knockOutMenuCalled();
		Engine.RunFrame();
		Assert.Equal(GameMode.MapMode, UFE.gameMode);
		Assert.True(UFE.GetCPU(2));
		Assert.NotNull(Find("LevelsMenu"));
		Assert.NotNull(Find("KnockoutDialog"));
		TestScene.NoErrors();
	}

	// ---------- unlock-all modes, sound off, map and knockout entries ----------

	[Fact]
	public void UnlockAllModesOpensTheLocksAndInfiniteWithSoundOffMutesTheRing()
	{
		Start();
		// SetUnlockMode(1) opens the infinite and knockout locks without any won levels.
		GameConstants.SetUnlockMode(1);
		ControllerScript.toggleSoundOnOff(false);
		EpisodeMenuScript menu = Open<EpisodeMenuScript>("Menus/EpisodeMenu");
		Assert.False(menu.locks[1].activeSelf || menu.locks[2].activeSelf);
		menu.multiEnemiesButtonClicked();
		Engine.RunFrame();
		Assert.NotNull(GameObject.Find("Game"));
		// With sound off, the ring's ground audio is at volume 0.
		Assert.Equal(0f, GameObject.FindGameObjectWithTag("GroundPos").GetComponent<AudioSource>().volume);
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData("EpisodeMenu(Clone)", "quickStartButtonClicked", 1)]
	[InlineData("EpisodeMenu(Clone)", "GoToCareerModeScreen", 4)]
	[InlineData("EpisodeMenu(Clone)", "comboSelectionMenu", 4)]
	[InlineData("Main Camera", "GoToMapModeScreen", 1)]
	[InlineData("Main Camera", "GoToKnockoutModeScreen", 4)]
	public void MapAndKnockoutEntriesSetTheirModeAndTheKnockoutOpponent(string holder, string handler, int mode)
	{
		// 10 won levels open knockout, so every knockout entry goes through. modeId starts at 3 so
		// each handler's own value shows, and match number 3 picks knockout enemy 3.
		Start(10);
		UFEGameConstants.setKnockoutMatchNumber(3);
		GameConstants.modeId = 3;
		Open<EpisodeMenuScript>("Menus/EpisodeMenu");
		// 4 is the argument that comboSelectionMenu reads as the knockout mode; each of the other
		// handlers sets its own mode.
		GameObject.Find(holder).SendMessage(handler, 4);
		Engine.RunFrame();
		Assert.Equal(mode, GameConstants.modeId);
		Assert.Equal(mode == 4, Find("SuddenDeathTournament") != null);
		if (mode == 4) Assert.Equal(3, UFEBridgeScript.instance.enemyIndex);
		TestScene.NoErrors();
	}

	[Fact]
	public void LevelsMenuUnlockAllButtonBuysTheLevels()
	{
		Start();
		LevelsMenuListener levels = Open<LevelsMenuListener>("Menus/LevelsMenu");
		// With a payment queued, the unlock-all button buys every level, 30 in all, and hides
		// itself.
		UnityEngine.Purchasing.StoreStandIn.PayNext();
		levels.UnlockAllLevelsButton();
		Engine.RunFrame();
		Assert.Equal(30, GameConstants.getUnlockedItems());
		Assert.False(levels.unlockLevelBtn.activeSelf);
		TestScene.NoErrors();
	}
}
