/*
 * Plays one match per case through UFE in each game mode and checks what the result screen and the
 * game's saved counters show afterwards: the instruction text, coins, stars, map unlocks, match
 * counts and the follow-up screens. Begin boots, registers the prefabs that the bottom of the file
 * builds, adds the tagged scene objects and starts a match. End then sets both fighters' remaining
 * life, reports the winner to UFE and runs 0.2 s so the result screen exists. A loss leaves the
 * balance at 500, so every payout below is measured from 500 coins. The infinite-mode helper
 * WarmUp runs on from a won match into the warm-up before the next fight.
 */
using System;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;
using Xunit;

/// <summary>The result screen the engine shows after a match; infinite mode between and after fights.</summary>
public class ResultTests
{
	// ---- the fight scene and the match ----

	/// <summary>Boot, then what the fight scene holds (UFE's canvas, the touch controls, the tag button, the
	/// camera spot, the battle and result screens) and a match begun: fighter 17 ("me", named as the player) against fighter 1.</summary>
	static void Begin(GameMode mode)
	{
		TestScene.Boot();
		// Saved as the player's name; VersusWinCountsAWin blanks it again to show the versus text
		// without a name.
		PlayerPrefs.SetString("tempPlayerName", "Rocky");
		Resources.Register("UFE/BattleGUI", BattleScreen);
		Resources.Register("UFE/VersusModeAfterBattleScreen", ResultScreen);
		Resources.Register("SubMenus/KnockoutEndSummary", () =>
		{
			KnockoutSummaryManager k = Obj(null, "KnockoutEndSummary").AddComponent<KnockoutSummaryManager>();
			k.descriptionLabel = Label(k.gameObject, "Description");
			return k.gameObject;
		});
		// These tagged objects exist before StartGame so the match starts with them already in the
		// scene.
		Obj(null, "Canvas", typeof(Canvas)).tag = "Canvas";
		Obj(null, "Controls").tag = "GameController";
		Obj(null, "TagButton").tag = "TagBtn";
		Obj(null, "CamPos").tag = "CamPosTag";
		UFE.gameMode = mode;
		// Fighter 17 is the player and fighter 1 the enemy; the description "me" and the name
		// "Rocky" mark the player's side.
		UFE.SetPlayer1(UFE.config.characters[17]);
		UFE.SetPlayer2(UFE.config.characters[1]);
		UFE.config.player1Character.characterDescription = "me";
		UFE.config.player1Character.characterName = "Rocky";
		UFE.StartGame();
	}

	/// <summary>The engine ends the match with these shares of life left (the side at 0 lost); a frame later the result screen has started.</summary>
	static DefaultVersusModeAfterBattleScreen End(float myLife, float enemyLife)
	{
		CharacterInfoEditor.CharacterInfo me = ControlsScript.Share1.myInfo, enemy = ControlsScript.Share.myInfo;
		// Life is set as a share of lifePoints, e.g. Win(0.5f) leaves the player with half and the
		// enemy with 0.
		me.currentLifePoints = myLife * me.lifePoints;
		enemy.currentLifePoints = enemyLife * enemy.lifePoints;
		// The first argument to OnGameEnds is the winner, so a positive myLife makes the player
		// the winner.
		if (myLife > 0) UFE.OnGameEnds(me, enemy); else UFE.OnGameEnds(enemy, me);
		Engine.Run(0.2f);
		return DefaultVersusModeAfterBattleScreen.Share;
	}

	static DefaultVersusModeAfterBattleScreen Win(float lifeLeft = 1f) => End(lifeLeft, 0f);
	/// <summary>
	/// The enemy keeps half of its life; only the player's life is at 0.
	/// </summary>
	static DefaultVersusModeAfterBattleScreen Lose() => End(0f, 0.5f);

	/// <summary>The levels menu's pick of a map level (it goes on to the combo loadout).</summary>
	static void PickLevel(int level)
	{
		// The levels menu moves on to the combo menu, so its prefab must exist for
		// LevelButtonClicked to succeed.
		Resources.Register("Menus/ComboSelectionMenu", () => new GameObject("ComboSelectionMenu"));
		new GameObject("LevelsMenu").AddComponent<LevelsMenuListener>().LevelButtonClicked(level);
	}

	/// <summary>The mode menu the daily fight was started from, as its last LateUpdate left it.</summary>
	static DateTime DailyMenu()
	{
		GameObject menu = new GameObject("EpisodeMenu");
		// Built inactive so its Awake, Start and LateUpdate never run, and newDate stays the fixed
		// date set below.
		menu.SetActive(false);
		EpisodeMenuScript.Share = menu.AddComponent<EpisodeMenuScript>();
		// Set to 1 here; both daily tests expect 0 after the result, whether the player won or
		// lost.
		GameConstants.setDailyCounter(1);
		return EpisodeMenuScript.Share.newDate = new DateTime(2030, 5, 6, 7, 8, 9);
	}

	static int StarsShown(DefaultVersusModeAfterBattleScreen s) =>
		s.starsSpawner.activeSelf ? Enumerable.Range(0, 3).Count(i => s.starsSpawner.transform.GetChild(i).gameObject.activeSelf) : 0;

	static GameObject Button(DefaultVersusModeAfterBattleScreen s, int i) => s.levelSuccessButtons.transform.GetChild(i).gameObject;

	// ---- the result screen ----

	[Fact]
	public void MapWinOnLevelOnePaysThreeStarsAndUnlocksLevelTwoAndTag()
	{
		Begin(GameMode.MapMode);
		// At full life on level 1, the player gets 3 stars and 80 coins (500 to 580); the double
		// offer reads 160. Level 2 unlocks, so the count becomes 2, along with "tag", whose note
		// (button 3) appears.
		PickLevel(1);
		DefaultVersusModeAfterBattleScreen s = Win();
		Assert.Equal(3, StarsShown(s));
		Assert.Equal(3, PlayerPrefs.GetInt("Stars1"));
		Assert.Equal(580, GameConstants.getCoins());
		Assert.Equal(("80", "160"), (s.coinLabel.text, s.multipleCoinLabel.text));
		Assert.Equal(2, GameConstants.getUnlockedItems());
		Assert.True(GameConstants.isItemUnlocked("tag"));
		Assert.True(Button(s, 3).activeSelf);
		Assert.Equal("Level Cleared", s.instruction.text);
		Assert.True(s.nextBattleButton.activeSelf);
		Assert.False(s.MainButtons.activeSelf);
		Assert.Equal((1, 0, 1), (GameConstants.getMatchesWon(), GameConstants.getMatchesLost(), GameConstants.getTotalMatches()));
		Assert.Equal("Start", s.Player.GetComponent<Animator>().PlayedState);
		TestScene.NoErrors();
	}

	[Fact]
	public void MapWinReplayingALowerLevelKeepsTheUnlocksAndPaysByLifeLeft()
	{
		Begin(GameMode.MapMode);
		// Five items are unlocked already, so winning level 3 adds none; at half life the payout
		// is 2 stars and 40 coins (500 to 540), and the tag note stays hidden.
		GameConstants.setUnlockedItems(5);
		PickLevel(3);
		DefaultVersusModeAfterBattleScreen s = Win(0.5f);
		Assert.Equal(2, StarsShown(s));
		Assert.Equal(2, PlayerPrefs.GetInt("Stars3"));
		Assert.Equal(540, GameConstants.getCoins());
		Assert.Equal(5, GameConstants.getUnlockedItems());
		Assert.False(GameConstants.isItemUnlocked("tag"));
		Assert.False(Button(s, 3).activeSelf);
		TestScene.NoErrors();
	}

	[Fact]
	public void MapLossPaysNothingAndShowsTheMenuButtons()
	{
		Begin(GameMode.MapMode);
		PickLevel(1);
		DefaultVersusModeAfterBattleScreen s = Lose();
		Assert.Equal("Level Failed", s.instruction.text);
		// A loss adds no coins, shows no stars and unlocks nothing; only the main buttons are
		// shown.
		Assert.Equal(("0", 500, 0), (s.coinLabel.text, GameConstants.getCoins(), StarsShown(s)));
		Assert.True(s.MainButtons.activeSelf);
		Assert.False(s.nextBattleButton.activeSelf || s.coinButton.activeSelf || s.levelSuccessButtons.activeSelf);
		Assert.Equal(1, GameConstants.getUnlockedItems());
		Assert.False(GameConstants.isItemUnlocked("tag"));
		Assert.Equal((0, 1, 1), (GameConstants.getMatchesWon(), GameConstants.getMatchesLost(), GameConstants.getTotalMatches()));
		TestScene.NoErrors();
	}

	[Fact]
	public void MapWinFromQuickStartGoesByTheLevelPlayed()
	{
		Begin(GameMode.MapMode);
		// No level is picked from the menu here; MapLevelNo alone sets level 2, whose win gives 3
		// stars, 80 coins and a third unlocked item.
		GameConstants.setUnlockedItems(2);
		GameConstants.MapLevelNo = 2;
		Win();
		Assert.Equal((3, 580, 3), (PlayerPrefs.GetInt("Stars2"), GameConstants.getCoins(), GameConstants.getUnlockedItems()));
		TestScene.NoErrors();
	}

	[Fact]
	public void KnockoutWinPaysTwentyAndGoesOnToTheNextMatch()
	{
		Begin(GameMode.KnockoutMode);
		// Match 3 against enemy 3: a win at half life pays a flat 20 coins (offer 40), shows 2
		// stars and moves the run to match 4.
		UFEGameConstants.setKnockoutMatchNumber(3);
		UFEBridgeScript.instance.enemyIndex = 3;
		DefaultVersusModeAfterBattleScreen s = Win(0.5f);
		Assert.Equal("You knocked out !", s.instruction.text);
		Assert.Equal((520, "20", "40", 2), (GameConstants.getCoins(), s.coinLabel.text, s.multipleCoinLabel.text, StarsShown(s)));
		Assert.Equal(4, UFEGameConstants.getKnockoutMatchNumber());
		Assert.True(s.nextBattleButton.activeSelf);
		Assert.False(s.repeatBattleButton.activeSelf);
		Assert.Equal(1, GameConstants.getMatchesWon());
		TestScene.NoErrors();
	}

	[Fact]
	public void KnockoutFinalWinShowsTheWinnerSummaryWithNoNextMatch()
	{
		Begin(GameMode.KnockoutMode);
		// Match 8 is the last one: the win still pays 20 and shows the winner summary, the match
		// number goes back to 0 and there is no next match.
		UFEGameConstants.setKnockoutMatchNumber(8);
		UFEBridgeScript.instance.enemyIndex = 8;
		DefaultVersusModeAfterBattleScreen s = Win();
		// One more frame so the knockout summary prefab has been created before its label is read.
		Engine.RunFrame();
		Assert.Equal("Congrats, you beat Everyone!!!", s.instruction.text);
		Assert.Equal("WINNER !!!", KnockoutSummaryManager.Share.descriptionLabel.text);
		Assert.Equal((520, "20"), (GameConstants.getCoins(), s.coinLabel.text));
		Assert.Equal(0, UFEGameConstants.getKnockoutMatchNumber());
		Assert.False(s.nextBattleButton.activeSelf);
		Assert.Equal(1, GameConstants.getMatchesWon());
		TestScene.NoErrors();
	}

	[Fact]
	public void KnockoutLossShowsKnockedOutAndRestartsTheRun()
	{
		Begin(GameMode.KnockoutMode);
		// Losing match 5 ends the run: the match number goes back to 0, no coins are paid and only
		// the main buttons are shown.
		UFEGameConstants.setKnockoutMatchNumber(5);
		UFEBridgeScript.instance.enemyIndex = 5;
		DefaultVersusModeAfterBattleScreen s = Lose();
		Engine.RunFrame();
		Assert.Equal("You Got KNOCKED OUT !!!", s.instruction.text);
		Assert.Equal("KNOCKED OUT !!!", KnockoutSummaryManager.Share.descriptionLabel.text);
		Assert.Equal(0, UFEGameConstants.getKnockoutMatchNumber());
		Assert.Equal(("0", 500), (s.coinLabel.text, GameConstants.getCoins()));
		Assert.True(s.MainButtons.activeSelf);
		Assert.False(s.nextBattleButton.activeSelf || s.repeatBattleButton.activeSelf || s.coinButton.activeSelf);
		Assert.Equal((0, 1), (GameConstants.getMatchesWon(), GameConstants.getMatchesLost()));
		TestScene.NoErrors();
	}

	[Fact]
	public void DailyWinPaysFiveHundredAndTheStarCoinsAndMarksTheDayPlayed()
	{
		Begin(GameMode.DailyChallenge);
		// DailyMenu sets the daily counter to 1 and the menu's date; the result screen saves that
		// date as "PlayDate" and sets the counter to 0.
		DateTime played = DailyMenu();
		DefaultVersusModeAfterBattleScreen s = Win();
		Assert.Equal("You WON Today's Challenge!!", s.instruction.text);
		// A daily win adds 500 plus the 3-star 80: 500 + 500 + 80 = 1080, while the label shows
		// only the 80.
		Assert.Equal((1080, "80", 3), (GameConstants.getCoins(), s.coinLabel.text, StarsShown(s)));
		Assert.Equal(played.ToString(), PlayerPrefs.GetString("PlayDate"));
		Assert.Equal(0, GameConstants.getDailyCounter());
		Assert.False(s.repeatBattleButton.activeSelf);
		Assert.Equal(1, GameConstants.getMatchesWon());
		TestScene.NoErrors();
	}

	[Fact]
	public void DailyLossPaysNothingButStillMarksTheDayPlayed()
	{
		Begin(GameMode.DailyChallenge);
		DateTime played = DailyMenu();
		// A loss pays nothing but still records the date and clears the counter, so the day counts
		// as played either way.
		DefaultVersusModeAfterBattleScreen s = Lose();
		Assert.Equal("You Lost Today's Challenge :(", s.instruction.text);
		Assert.Equal(("0", 500), (s.coinLabel.text, GameConstants.getCoins()));
		Assert.Equal(played.ToString(), PlayerPrefs.GetString("PlayDate"));
		Assert.Equal(0, GameConstants.getDailyCounter());
		Assert.True(s.MainButtons.activeSelf);
		Assert.Equal((0, 1), (GameConstants.getMatchesWon(), GameConstants.getMatchesLost()));
		TestScene.NoErrors();
	}

	[Fact]
	public void VersusWinCountsAWin()
	{
		Begin(GameMode.VersusMode);
		// With an empty name, the win text ends in the space after "smashed".
		PlayerPrefs.SetString("tempPlayerName", ""); // no profile OK yet
		DefaultVersusModeAfterBattleScreen s = Win();
		Assert.Equal("Well done, you just smashed ", s.instruction.text);
		Assert.True(s.nextBattleButton.activeSelf && s.repeatBattleButton.activeSelf);
		Assert.Equal((1, 0, 1), (GameConstants.getMatchesWon(), GameConstants.getMatchesLost(), GameConstants.getTotalMatches()));
		TestScene.NoErrors();
	}

	[Fact]
	public void VersusLossCountsOnlyALoss()
	{
		Begin(GameMode.VersusMode);
		DefaultVersusModeAfterBattleScreen s = Lose();
		Assert.Equal("You lost, better luck next time!", s.instruction.text);
		Assert.False(s.nextBattleButton.activeSelf);
		Assert.True(s.repeatBattleButton.activeSelf && s.MainButtons.activeSelf);
		Assert.False(s.levelSuccessButtons.activeSelf);
		Assert.Equal((0, 1, 1), (GameConstants.getMatchesWon(), GameConstants.getMatchesLost(), GameConstants.getTotalMatches()));
		// GoToMainMenu builds a new main menu, so MainMenuListener.Share must be a different
		// object from the one created during boot.
		MainMenuListener boot = MainMenuListener.Share;
		s.GoToMainMenu();
		Engine.RunFrame();
		Assert.NotSame(boot, MainMenuListener.Share);
		TestScene.NoErrors();
	}

	[Fact]
	public void CollectCoinsFliesTheCoinToTheHeaderThenShowsTheMenuAndTheRatingDialog()
	{
		Begin(GameMode.MapMode);
		GameConstants.setUnlockedItems(5);
		PickLevel(3);
		// At 0.2 of its life the level 3 win pays 20 coins (500 to 520). Collecting with button 0
		// hides buttons 1 and 2 at once.
		DefaultVersusModeAfterBattleScreen s = Win(0.2f);
		s.CollectCoins();
		Assert.False(Button(s, 1).activeSelf || Button(s, 2).activeSelf);
		// 2.1 s lets the coin finish its flight; only then does the header read 520, the main
		// buttons appear and the rating dialog opens.
		Engine.Run(2.1f);
		Assert.Equal((520, "20"), (GameConstants.getCoins(), s.coinLabel.text));
		Assert.Equal("520", HeaderMenuListener.Share.coinsLabel.text);
		Assert.True(s.MainButtons.activeSelf);
		Assert.False(s.levelSuccessButtons.activeSelf);
		Assert.NotNull(GameObject.Find("5StarRatingDialog(Clone)"));
		TestScene.NoErrors();
	}

	[Fact]
	public void AWatchedRewardedAdPaysTheCoinsAgainThroughCollectCoinsMultiple()
	{
		Begin(GameMode.MapMode);
		PickLevel(1);
		DefaultVersusModeAfterBattleScreen s = Win();
		// The rewarded video is set to finish, so watching it pays the 80 again (580 to 660) and
		// marks the result as multiplied; in this path the rating dialog does not open.
		MonetizationStandIn.MakeReady(AdConstants.unityRewardedVideoID, ShowResult.Finished);
		s.WatchVideoAdsClicked();
		Engine.RunFrame();
		Assert.Equal(660, GameConstants.getCoins());
		Assert.True(s.coinsMultiple);
		Assert.False(Button(s, 0).activeSelf || Button(s, 2).activeSelf);
		Engine.Run(2.1f);
		Assert.Equal("660", HeaderMenuListener.Share.coinsLabel.text);
		Assert.True(s.MainButtons.activeSelf);
		Assert.Null(GameObject.Find("5StarRatingDialog(Clone)"));
		TestScene.NoErrors();
	}

	[Fact]
	public void ScreenButtonsRateBuyNoAdsOpenTheCoinsVideoAndTurnTheCoinsSoundOnOnlyWithSound()
	{
		Begin(GameMode.VersusMode);
		// With sound off, the coin sound under button 0 gets volume 0, and SoundOn leaves the
		// coins' AudioSource off until sound is turned on.
		ControllerScript.toggleSoundOnOff(false);
		Resources.Register("SubMenus/CoinsVideoDialog", () => new GameObject("CoinsVideoDialog"));
		Resources.Register("SubMenus/AlertDialog", () => new GameObject("AlertDialog"));
		DefaultVersusModeAfterBattleScreen s = Win();
		Assert.Equal(0f, Button(s, 0).transform.GetChild(0).GetComponent<AudioSource>().volume);
		s.SoundOn();
		Assert.False(s.coins.GetComponent<AudioSource>().enabled);
		ControllerScript.toggleSoundOnOff(true);
		s.SoundOn();
		Assert.True(s.coins.GetComponent<AudioSource>().enabled);
		s.RateUsButtonClicked();
		Assert.Equal("https://play.google.com/store/apps/details?id=" + AdConstants.packageName, Application.LastOpenedURL);
		s.CoinsVideoClicked();
		Assert.NotNull(GameObject.Find("CoinsVideoDialog(Clone)"));
		// Without a purchase, AdsBlock leaves ads on; PayNext lets the next purchase go through,
		// which turns ads off and sets the alert text.
		s.AdsBlock();
		Assert.True(AdConstants.shouldDisplayAds());
		UnityEngine.Purchasing.StoreStandIn.PayNext();
		s.AdsBlock();
		Assert.False(AdConstants.shouldDisplayAds());
		Assert.Equal("You Disabled All Ads!", AlertDialogManager.descriptionText);
		TestScene.NoErrors();
	}

	[Fact]
	public void VersusScreenGivesTheFirstButtonTheFocusPlaysItsMusicAndCancelsToTheMainMenu()
	{
		TestScene.Reset();
		AudioClip music = new AudioClip { name = "VersusMusic" };
		Resources.Register("UFE/VersusModeScreen", () =>
		{
			DefaultVersusModeScreen v = Obj(null, "VersusModeScreen").AddComponent<DefaultVersusModeScreen>();
			v.music = music;
			// "Back" cannot be selected, so the first button that can, "Fight", gets the focus.
			Obj(v.gameObject, "Back", typeof(Button)).GetComponent<Button>().interactable = false;
			Obj(v.gameObject, "Fight", typeof(Button));
			return v.gameObject;
		});
		UFE.StartVersusModeScreen();
		DefaultVersusModeScreen screen = (DefaultVersusModeScreen)UFE.currentScreen;
		Assert.Equal("Fight", screen.highlightedOption.name);
		Engine.Run(0.2f);
		// The music plays from an AudioSource on the UFE object, one of several that may be there.
		Assert.Contains(GameObject.Find("UFE").GetComponents<AudioSource>(), a => a.clip == music && a.isPlaying);
		screen.GoToMainMenu();
		Assert.Equal("MainMenuScreen", UFE.currentScreenName);
		TestScene.NoErrors();
	}

	// ---- infinite mode ----

	/// <summary>An infinite-mode match won, the run's wins-th: the game starts the next fight, against row 1's 2 and 9, under the warm-up (its Start has run).</summary>
	static MiniWarmUpMenuListener WarmUp(int wins)
	{
		Begin(GameMode.MultiEnimies);
		// Totalwins is set one short because the Win below adds the run's wins-th victory; 0.3 s
		// later the warm-up has been created and its Start has run.
		GameConstants.Totalwins = wins - 1;
		Win();
		Engine.Run(0.3f);
		return GameObject.FindObjectOfType<MiniWarmUpMenuListener>();
	}

	[Fact]
	public void WarmUpShowsTheNextEnemiesCountsTheWinThenStartsTheFight()
	{
		MiniWarmUpMenuListener w = WarmUp(1);
		DefaultBattleGUI gui = DefaultBattleGUI.Share;
		Assert.Equal("Entry", w.Player.GetComponent<Animator>().PlayedState);
		Assert.Equal(("2(Clone)", "9(Clone)"), (w.PlayerPosition.transform.GetChild(0).name, w.PartnerPosition.transform.GetChild(0).name));
		// During the warm-up the victories counter, the tag button and the touch buttons are
		// hidden. After 4 s the warm-up is gone, the controls are back, the resume button is off
		// and timeScale is 1.
		Assert.False(gui.victories.activeSelf || gui.tagButtonDummy.activeSelf || GameConstants.CFButtons.activeSelf);
		Assert.Equal((1, 1), (GameConstants.getMatchesWon(), GameConstants.getTotalMatches()));
		Engine.Run(4f);
		Assert.Null(GameObject.Find("MiniWarmUpMenu(Clone)"));
		Assert.True(gui.victories.activeSelf && gui.tagButtonDummy.activeSelf && GameConstants.TagButton.activeSelf && GameConstants.CFButtons.activeSelf);
		Assert.False(w.ResumeButton.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		TestScene.NoErrors();
	}

	[Fact]
	public void EveryThirdWinPausesOnAnAdUntilResumePlay()
	{
		// The third win of a run shows a video at 3.5 s and pauses the game with timeScale 0. The
		// warm-up then stays, even 2 s later, until ResumePlay closes it and restores time and
		// controls.
		MiniWarmUpMenuListener w = WarmUp(3);
		MonetizationStandIn.MakeReady(AdConstants.unityVideoID, ShowResult.Finished);
		Engine.Run(3.5f);
		Assert.True(w.ResumeButton.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(new[] { AdConstants.unityVideoID }, MonetizationStandIn.Shown);
		Engine.Run(2f);
		Assert.NotNull(GameObject.Find("MiniWarmUpMenu(Clone)"));
		w.ResumePlay();
		Engine.RunFrame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("MiniWarmUpMenu(Clone)"));
		Assert.True(DefaultBattleGUI.Share.victories.activeSelf && GameConstants.TagButton.activeSelf);
		TestScene.NoErrors();
	}

	[Fact]
	public void InfiniteRunGoesOnToTheNextPairsUntilALossPaysTheWinsAndOkOpensTheMainMenu()
	{
		Begin(GameMode.MultiEnimies);
		GameConstants.setUnlockedItems(5);
		// Opens infinite mode from the main menu so the run starts from enemyIndexUpdate; each win
		// moves to the next row of InfinitePairs, and its enemy and partner become the next
		// fighters.
		MainMenuListener.Share.multiEnemiesButtonClicked();
		for (int row = GameConstants.enemyIndexUpdate + 1, end = row + 2; row < end; row++)
		{
			Win();
			Engine.Run(0.3f);
			MiniWarmUpMenuListener w = GameObject.FindObjectOfType<MiniWarmUpMenuListener>();
			int enemy = GameConstants.InfinitePairs[row, 0], partner = GameConstants.InfinitePairs[row, 1];
			Assert.Equal((enemy + "(Clone)", partner + "(Clone)", "Fighter " + enemy), (w.Player.name, w.Partner.name, ControlsScript.Share.myInfo.characterName));
			Engine.Run(4f);
		}
		Assert.Equal(2, GameConstants.Totalwins);
		MonetizationStandIn.MakeReady(AdConstants.unityVideoID, ShowResult.Finished);
		// The loss after two wins pays 20 per win: 40 coins, 500 to 540, shown in both the dialog
		// and the header. It also shows one video and hides the touch buttons.
		Lose();
		InfiniteEndDialog dialog = GameObject.FindObjectOfType<InfiniteEndDialog>();
		Assert.Equal(("2", "40", 540, "540"), (dialog.victories.GetComponent<Text>().text, dialog.coins.GetComponent<Text>().text, GameConstants.getCoins(), HeaderMenuListener.Share.coinsLabel.text));
		Assert.Equal((1, 3), (GameConstants.getMatchesLost(), GameConstants.getTotalMatches()));
		Assert.Equal(new[] { AdConstants.unityVideoID }, MonetizationStandIn.Shown);
		Assert.False(GameConstants.CFButtons.activeSelf);
		// OK opens the main menu, closes the dialog and removes the "Game" object.
		dialog.OnOKButtonClick();
		Engine.RunFrame();
		Assert.NotNull(GameObject.Find("MainMenu(Clone)"));
		Assert.Null(GameObject.FindObjectOfType<InfiniteEndDialog>());
		Assert.Null(GameObject.Find("Game"));
		TestScene.NoErrors();
	}

	// ---- prefabs ----

	/// <summary>The game's battle screen: the tag button stand-in, the victories counter, its camera.</summary>
	static GameObject BattleScreen()
	{
		DefaultBattleGUI gui = Obj(null, "BattleGUI").AddComponent<DefaultBattleGUI>();
		gui.tagButtonDummy = Obj(gui.gameObject, "TagButtonDummy", typeof(Animator));
		gui.victories = Obj(gui.gameObject, "Victories");
		gui.Camera = Obj(gui.gameObject, "Camera");
		return gui.gameObject;
	}

	/// <summary>The result screen: labels, buttons, the stars, the player's spot, and the collect buttons (0 collect,
	/// 1 double, each with its flying coin; 2 the third choice; 3 the "tag unlocked" note).</summary>
	static GameObject ResultScreen()
	{
		DefaultVersusModeAfterBattleScreen s = Obj(null, "ResultScreen").AddComponent<DefaultVersusModeAfterBattleScreen>();
		GameObject root = s.gameObject;
		s.replayButton = Obj(root, "Replay");
		s.MainButtons = Obj(root, "MainButtons");
		s.nextBattleButton = Obj(s.MainButtons, "Next");
		s.repeatBattleButton = Obj(s.MainButtons, "Repeat");
		s.coinButton = Obj(root, "CoinButton");
		s.DisableAdButton = Obj(root, "NoAds");
		s.PlayerPostion = Obj(root, "PlayerPosition");
		s.coins = Obj(root, "CoinsSound", typeof(AudioSource));
		// The coin sound starts disabled so the SoundOn test can see it turned on only when sound
		// is enabled.
		s.coins.GetComponent<AudioSource>().enabled = false;
		s.instruction = Label(root, "Instruction");
		s.instruction.gameObject.AddComponent<LocalizationParamsManager>();
		s.coinLabel = Label(root, "Coins");
		s.multipleCoinLabel = Label(root, "DoubleCoins");
		s.starsSpawner = Obj(root, "Stars", typeof(StarSpawnManager));
		// Three stars under a spawner that starts inactive; StarsShown relies on exactly this
		// layout.
		for (int i = 0; i < 3; i++) Obj(s.starsSpawner, "Star");
		s.starsSpawner.SetActive(false);
		s.levelSuccessButtons = Obj(root, "LevelSuccessButtons");
		// Children 0 and 1 of levelSuccessButtons each hold a flying coin with a sound; child 2 is
		// the third choice, and child 3, the tag note, starts hidden.
		for (int i = 0; i < 2; i++) Obj(Obj(s.levelSuccessButtons, "Collect" + i), "Coin", typeof(AudioSource), typeof(CoinCollectFx));
		Obj(s.levelSuccessButtons, "Third");
		Obj(s.levelSuccessButtons, "TagUnlocked").SetActive(false);
		return root;
	}

	static Text Label(GameObject parent, string name) => Obj(parent, name, typeof(Text), typeof(Localize)).GetComponent<Text>();

	static GameObject Obj(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		// SetParent with false keeps the local transform, so children are not moved to make up for
		// the parent's position.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}
}
