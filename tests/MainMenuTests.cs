/*
 * Drives the main menu and its header through TestScene and Engine. Each test boots a scene whose
 * stored values a setup callback writes first, then calls handlers directly or by SendMessage and
 * advances frames or seconds. It then asserts on objects found by their clone names, on stored
 * values and on logged analytics events. Open registers each menu the main menu can load as a bare
 * named object, so a menu counts as opened when its "(Clone)" object exists. Most tests end with
 * TestScene.NoErrors, and the home-button test puts the static MenuManager.state back before it
 * ends.
 */
using System.Linq;
using Xunit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>The main menu, the header, sound, navigation, infinite battle, reset, links.</summary>
public class MainMenuTests
{
	/// <summary>Boots with the stores setUp leaves (a first run when none) and the menus the main menu opens.</summary>
	static MainMenuListener Open(System.Action setUp = null)
	{
		// setUp runs inside the boot callback, ahead of the menu registrations. The tests rely on
		// stored values such as coins or FirstPlay being in place when the main menu's scripts
		// first read them. The shared listener is returned once the boot has finished.
		TestScene.Boot(() =>
		{
			if (setUp != null) setUp();
			// The dialog uses its own Text as descriptionLabel, so a test reads the alert message
			// with GetComponent<Text>() on the found clone.
			Resources.Register("SubMenus/AlertDialog", () =>
			{
				GameObject dialog = new GameObject("AlertDialog");
				dialog.AddComponent<AlertDialogManager>().descriptionLabel = dialog.AddComponent<Text>();
				return dialog;
			});
			// Each path is registered as an empty object named after the part after the first
			// slash. For example, "UFE/OptionsScreen" gives "OptionsScreen", which the tests find
			// as "OptionsScreen(Clone)".
			foreach (string path in new[] { "Menus/MapMenu", "Menus/SuddenDeathTournament", "Menus/PlayerSelectionMenu", "Menus/StatsMenu", "UFE/OptionsScreen", "SubMenus/SettingsMenu" })
			{
				string name = path.Substring(path.IndexOf('/') + 1);
				// name is declared inside the loop, so each registered factory keeps its own name
				// rather than the last one.
				Resources.Register(path, () => new GameObject(name));
			}
		});
		return MainMenuListener.Share;
	}

	static GameObject Find(string name) { return GameObject.Find(name); }

	[Fact]
	public void MainMenuShowsCoinsNamePreviewMusicAndTheTutorialOnFirstPlay()
	{
		// updateCoins sets the balance rather than adding to it, which is why the header shows
		// exactly 250. With FirstPlay left unset, the boot counts as a first run.
		MainMenuListener menu = Open(() => GameConstants.updateCoins(250));
		HeaderMenuListener header = HeaderMenuListener.Share;
		Assert.Equal("250", header.coinsLabel.text);
		Assert.Equal("You", header.playerName.text);
		Assert.Equal("Avatar1", header.PlayerAvatar.sprite.name);
		// The preview is the player position's first child; its name "1(Clone)" and the idle state
		// show that fighter 1 was spawned there.
		Transform preview = menu.PlayerPostion.transform.GetChild(0);
		Assert.Equal("1(Clone)", preview.name);
		Assert.Equal("Idle", preview.GetComponent<Animator>().PlayedState);
		Assert.Equal("Karatte", preview.GetComponent<Animator>().runtimeAnimatorController.name);
		AudioSource music = BackgroundMusicController.instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("MenuMusic", music.clip.name);
		// On a first run the tutorial image is active and holds the play button as its child. The
		// ad button stays up because ads were not disabled.
		Assert.True(menu.TutorialImage.activeSelf);
		Assert.Same(menu.TutorialImage.transform, menu.PlayButton.transform.parent);
		Assert.True(menu.DisableAdButton.activeSelf);
		Assert.False(HeaderMenuListener.Share.Stage.activeSelf);
		// A scene without the ad controller: the banner is skipped and the rest still set up.
		Object.Destroy(GameObject.FindGameObjectWithTag("UI"));
		// Destroy takes effect only at the end of the frame, so a frame runs before the menu is
		// instantiated again; the next frame runs its start-up code.
		Engine.RunFrame();
		Object.Instantiate(Resources.Load("Menus/MainMenu"));
		Engine.RunFrame();
		TestScene.NoErrors();
	}

	[Fact]
	public void ReturningPlayerWhoRatedWithoutAdsGetsNoDialogNoTutorialNoAdButton()
	{
		MainMenuListener menu = Open(() =>
		{
			// FirstPlay 2 marks a returning player and UserRatedApp 1 a player who already rated,
			// so no rating dialog should appear.
			PlayerPrefs.SetInt("FirstPlay", 2);
			PlayerPrefs.SetInt("UserRatedApp", 1);
			AdConstants.disableAds();
		});
		Assert.Null(Find("5StarRatingDialog(Clone)"));
		Assert.False(menu.TutorialImage.activeSelf);
		Assert.False(menu.DisableAdButton.activeSelf);
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData("Rocky", "Rocky")]
	[InlineData("", "You")]
	public void HeaderNameEntryStoresTheNameOrYou(string typed, string stored)
	{
		Open();
		HeaderMenuListener header = HeaderMenuListener.Share;
		// LockInput commits the typed text. The empty case shows that the default name "You" is
		// both stored and written back into the field.
		header.mainInputField.text = typed;
		header.LockInput(header.mainInputField);
		Assert.Equal(stored, GameConstants.getPlayerName());
		Assert.Equal(stored, header.mainInputField.text);
	}

	[Fact]
	public void HeaderFreeCoinsSettingsAndProfileButtons()
	{
		Open(() => GameConstants.updateCoins(250));
		HeaderMenuListener header = HeaderMenuListener.Share;
		// The free-coins button adds 100, so 250 becomes 350 both in the store and on the label.
		header.addCoinsButtonClicked();
		Assert.Equal(350, GameConstants.getCoins());
		Assert.Equal("350", header.coinsLabel.text);
		// Both buttons are pressed before either check, so the settings menu and the player
		// selection menu are open at the same time.
		header.settingsButtonClicked();
		header.updateProfileButtonClicked();
		Assert.NotNull(Find("SettingsMenu(Clone)"));
		Assert.NotNull(Find("PlayerSelectionMenu(Clone)"));
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void HomeButtonReopensTheMainMenuUnlessCharactersLoad(bool loading)
	{
		// editPlayerButtonClicked leaves the main menu, so after a frame no main menu clone is
		// left and home has something to reopen.
		Open(() => PlayerPrefs.SetInt("FirstPlay", 2)).editPlayerButtonClicked();   // a returning player
		Engine.RunFrame();
		Assert.Null(Find("MainMenu(Clone)"));
		// In the loading state, home must not reopen the main menu, and the player selection menu
		// stays.
		if (loading) MenuManager.state = MenuManager.MenuState.LOADING_CHARACTERS;
		HeaderMenuListener.Share.homeButtonClicked();
		Engine.Run(1f);
		Assert.Equal(!loading, Find("MainMenu(Clone)") != null);
		// In both branches exactly one bridge clone exists, so home does not spawn a second one.
		Assert.Single(Object.FindObjectsOfType<GameObject>(), o => o.name == "UFE Bridge(Clone)");
		Assert.Equal(loading, Find("PlayerSelectionMenu(Clone)") != null);
		// MenuManager.state is static and would carry LOADING_CHARACTERS into later tests, so it
		// is set back to MAIN_MENU.
		MenuManager.state = MenuManager.MenuState.MAIN_MENU;
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SoundToggleStoresTheSettingAndSettingsShowsIt(bool muted)
	{
		MainMenuListener menu = Open();
		// The argument is true for muted: SoundOnOff(true) stores sound off and clears both music
		// and effects in UFE.config.
		menu.SoundOnOff(muted);
		Assert.Equal(!muted, ControllerScript.isSoundOn());
		Assert.Equal(!muted, UFE.config.music);
		Assert.Equal(!muted, UFE.config.soundfx);
		menu.Settings();
		Assert.True(menu.settingsCanvas.activeSelf);
		Assert.False(menu.menuCanvas.activeSelf);
		Assert.False(UFEBridgeScript.instance.HeaderMenu.activeSelf);
		// The image on the music toggle's second child is enabled exactly when sound is on, so it
		// mirrors the stored setting.
		Assert.Equal(!muted, menu.musicToggle.transform.GetChild(1).GetComponent<Image>().enabled);
		menu.Menu();
		Assert.True(menu.menuCanvas.activeSelf);
		Assert.False(menu.settingsCanvas.activeSelf);
		Assert.True(UFEBridgeScript.instance.HeaderMenu.activeSelf);
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData("quickStartButtonClicked", "MapMenu", GameMode.MapMode)]
	[InlineData("GoToCareerModeScreen", "SuddenDeathTournament", GameMode.KnockoutMode)]
	[InlineData("editPlayerButtonClicked", "PlayerSelectionMenu", GameMode.VersusMode)]
	[InlineData("PressPlay", "PlayerSelectionMenu", GameMode.VersusMode)]
	[InlineData("PressStats", "StatsMenu", GameMode.VersusMode)]
	[InlineData("settingButtonClicked", "OptionsScreen", GameMode.VersusMode)]
	public void MainMenuButtonsOpenTheirMenu(string handler, string opened, GameMode mode)
	{
		// SendMessage calls the handler by name on the main menu's object, so one theory covers
		// every button.
		Open().SendMessage(handler);
		Engine.RunFrame();
		// After one frame, every handler but PressPlay has already removed the main menu.
		// PressPlay removes it within the next 0.6 seconds, by which time the target menu exists
		// in every case.
		Assert.Equal(handler == "PressPlay", Find("MainMenu(Clone)") != null);
		Engine.Run(0.6f);
		Assert.NotNull(Find(opened + "(Clone)"));
		Assert.Null(Find("MainMenu(Clone)"));
		// The map and knockout entries set their own game mode; the other four cases expect
		// VersusMode.
		Assert.Equal(mode, UFE.gameMode);
		TestScene.NoErrors();
	}

	[Fact]
	public void InfiniteBattleIsLockedBelowFiveLevels()
	{
		// Four unlocked levels are one short of the five the infinite battle needs, so the alert
		// shows, no Game object is made and the main menu stays.
		Open(() => GameConstants.setUnlockedItems(4)).multiEnemiesButtonClicked();
		Engine.RunFrame();
		Assert.Equal("You have to first complete 5 levels in Level Mode to unlock Infinite Battle", Find("AlertDialog(Clone)").GetComponent<Text>().text);
		Assert.Null(Find("Game"));
		Assert.NotNull(Find("MainMenu(Clone)"));
	}

	[Fact]
	public void InfiniteBattleStartsTheFightAndCountsTheBestLevel()
	{
		Open(() =>
		{
			GameConstants.setUnlockedItems(5);
			// The best infinite level, stored as 3, becomes 4 when the battle starts, and the
			// InfiniteEnemies event reports the same 4.
			GameConstants.saveMaximumInfinteLevelPlayed(3);
		}).multiEnemiesButtonClicked();
		Engine.RunFrame();
		Assert.NotNull(Find("Game"));
		Assert.Equal(GameMode.MultiEnimies, UFE.gameMode);
		Assert.Equal("You", UFE.config.player1Character.characterName);
		Assert.Null(Find("MainMenu(Clone)"));
		Assert.False(UFEBridgeScript.instance.HeaderMenu.activeSelf);
		Assert.Equal(4, GameConstants.getMaximumInfinteLevelPlayed());
		var sent = Analytics.Events.Single(e => e.name == "InfiniteEnemies");
		Assert.Equal(4, sent.data["InfiniteEnemieslevel"]);
		TestScene.NoErrors();
	}

	[Fact]
	public void ResetGameDataShowsTheAlertAndForgetsEverything()
	{
		MainMenuListener menu = Open(() =>
		{
			GameConstants.updateCoins(900);
			PlayerPrefs.SetString("playerName", "Rocky");
			GameConstants.setUnlockedItems(7);
		});
		// Reset deletes the listed keys. With them gone, the getters fall back to 500 coins and
		// the name "You", and the header label is refreshed to 500 at once.
		menu.clearAllClicked();
		Engine.RunFrame();
		Assert.Equal("Game Data Restored!", Find("AlertDialog(Clone)").GetComponent<Text>().text);
		foreach (string key in new[] { "coins", "playerName", "UnlockedItems", "FirstPlay", "RateUs", "KickOutPlay" })
			Assert.False(PlayerPrefs.HasKey(key), key);
		Assert.Equal(500, GameConstants.getCoins());
		Assert.Equal("You", GameConstants.getPlayerName());
		Assert.Equal("500", HeaderMenuListener.Share.coinsLabel.text);
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData("MainMenu(Clone)", "RateUsButtonClicked", "https://play.google.com/store/apps/details?id=com.example.tagteamboxing", "RateUs")]
	[InlineData("MainMenu(Clone)", "moreGames", "https://play.google.com/store/apps/developer?id=ExampleStudio", "MoreGames")]
	[InlineData("MainMenu(Clone)", "YoutubeLink", "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID", null)]
	[InlineData("MainMenu(Clone)", "FacebookLink", "https://www.facebook.com/examplestudio/", null)]
	[InlineData("Header", "moreGamesButtonClicked", "https://play.google.com/store/apps/developer?id=ExampleStudio", null)]
	[InlineData("StoreLink", "OnClick", "https://play.google.com/store/apps/details?id=com.example.other", null)]
	public void LinksOpenTheirUrlAndLogTheEvent(string holder, string handler, string url, string analyticsEvent)
	{
		Open();
		// The object is made before the handler is sent so the StoreLink case can find it. Its
		// androidURL is the id that ends the expected URL.
		new GameObject("StoreLink").AddComponent<OpenUrlOnButtonClick>().androidURL = "com.example.other";
		Find(holder).SendMessage(handler);
		Assert.Equal(url, Application.LastOpenedURL);
		// SingleOrDefault yields null when nothing was logged. The null cases therefore assert
		// that no event was sent, and the others that exactly one event with that name was sent.
		Assert.Equal(analyticsEvent, Analytics.Events.Select(e => e.name).SingleOrDefault());
		TestScene.NoErrors();
	}

	// ---------- home, sound, infinite battle and knockout entries: the state after each step ----------

	[Fact]
	public void AfterHomeTheHeaderOnScreenTakesRefreshesAndTheNewRing()
	{
		Open();
		// Home rebuilds the header, so the header on screen is taken from the bridge. Adding coins
		// through Share must still change that shown label, from the default 500 to 600.
		HeaderMenuListener.Share.homeButtonClicked();
		Engine.Run(1f);
		HeaderMenuListener shown = UFEBridgeScript.instance.HeaderMenu.GetComponent<HeaderMenuListener>();
		HeaderMenuListener.Share.addCoinsButtonClicked();
		Assert.Equal("600", shown.coinsLabel.text);
		Assert.True(shown.Stage != null && shown.StageDisabledObjects != null && shown.ringsRigged[2] != null);
		TestScene.NoErrors();
	}

	[Fact]
	public void SoundOffOutlivesARestartAndTheMenuMusicFollowsTheSwitch()
	{
		// The last run stored sound off; the engine starts anew.
		MainMenuListener menu = Open(() => { UFE.SetMusic(false); ControllerScript.toggleSoundOnOff(false); UFE.Reset(); });
		AudioSource music = BackgroundMusicController.instance.GetComponent<AudioSource>();
		// The toggle is on when sound is off. At boot, the stored off setting keeps
		// UFE.config.music false and the menu music silent.
		Assert.True(menu.musicToggle.isOn);
		Assert.False(UFE.config.music || music.isPlaying);
		// SoundOnOff(false) turns sound on and starts the music; SoundOnOff(true) stops it again.
		menu.SoundOnOff(false);
		Assert.True(music.isPlaying);
		menu.SoundOnOff(true);
		Assert.False(music.isPlaying);
		TestScene.NoErrors();
	}

	[Fact]
	public void InfiniteBattleAfterUnlockAllModesFightsTheFirstPairInTheRing()
	{
		// SetUnlockMode(1) opens every mode without any levels won, so the infinite battle starts
		// and shows the ring stage.
		Open(() => GameConstants.SetUnlockMode(1)).multiEnemiesButtonClicked();
		Engine.RunFrame();
		Assert.True(HeaderMenuListener.Share.Stage.activeSelf);
		// The first pair (1, 8) is the player's own team (17, 24): row 7 stands in.
		Assert.Equal((15, 16), (UFEBridgeScript.instance.enemyIndex, UFEBridgeScript.instance.enemy2Index));
		Assert.Equal("Fighter 15", UFE.config.player2Character.characterName);
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData("quickStartButtonClicked", 1, 0)]
	[InlineData("GoToCareerModeScreen", 4, 3)]
	public void MapAndKnockoutEntriesSetTheirModeAndTheKnockoutOpponent(string handler, int mode, int enemy)
	{
		// modeId is preset to 3 so each handler's own value is visible, and the checks follow
		// SendMessage without a frame. Quick start gives mode 1 and enemy 0; the knockout entry
		// gives mode 4 and enemy 3, the stored match number.
		Open(() => { UFEGameConstants.setKnockoutMatchNumber(3); GameConstants.modeId = 3; }).SendMessage(handler);
		Assert.Equal((mode, enemy), (GameConstants.modeId, UFEBridgeScript.instance.enemyIndex));
		TestScene.NoErrors();
	}
}
