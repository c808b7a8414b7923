/*
 * Checks assorted smaller game parts, each driven through the engine's frame loop and the game's
 * static state: world-cup list storage, the tournament opponent draw, first-play flags and
 * achievements, crowd and ground art, short-lived objects, the more-games panel, the debug panel's
 * ads and scene switching, AI option defaults, and the touch-control bridge. Most tests begin with
 * TestScene.Reset and then advance time with Engine.RunFrame or Engine.Run, so Awake, Start,
 * Update and timers fire between the calls and the asserts. Several tests set static flags such as
 * ControllerScript.isTorunament or Time.timeScale and then read or restore them, so the order of
 * steps inside a test matters.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Xunit;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>World-cup storage and tournament draw, achievements, scene helpers, debug panel, AI settings, touch bridge.</summary>
public class OtherPartsTests
{
	/// <summary>
	/// Only the name and points vary. Every other constructor argument is the same for each team,
	/// so a team can be told apart by name plus points alone.
	/// </summary>
	static tournamentTeam Team(string name, int points = 0) { return new tournamentTeam(name, "P", points, 1, true, 2, 1, 0, false); }
	/// <summary>
	/// Joins each team's name and points into one string, e.g. Team("Spain", 6) gives "Spain6".
	/// Cast throws if the list holds anything other than tournamentTeam.
	/// </summary>
	static string[] Names(ArrayList list) { return list.Cast<tournamentTeam>().Select(t => t.name + t.pointss).ToArray(); }

	/// <summary>An object built inactive, its component's fields set, then enabled (Awake/OnEnable see the fields).</summary>
	static T Build<T>(string name, System.Action<T> set) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		set(c);
		// Turning the object on only after set has run is what lets Awake and OnEnable see the
		// assigned fields; without the earlier SetActive(false), they would run inside
		// AddComponent with the fields unset.
		go.SetActive(true);
		return c;
	}

	[Fact]
	public void WorldCupTeamListsAreReadBackAndAFileWithAForeignTypeIsRefused()
	{
		// The four .dat files are deleted so the first wcLoad finds no file; it must then leave
		// the list already in GameConstants untouched, the same instance, as the Assert.Same
		// checks.
		TestScene.Reset();
		foreach (string f in new[] { "wcTeamInfo", "wcSuper8TeamInfo", "wcSFTeamInfo", "wcfinalTeamInfo" })
			File.Delete(Path.Combine(Application.persistentDataPath, f + ".dat"));
		ArrayList playing = new ArrayList { Team("Brazil", 3) };
		GameConstants.wcPlayingTeams = playing;
		GameStorage.wcLoad();
		Assert.Same(playing, GameConstants.wcPlayingTeams);

		// Each save writes its own file. The loads read them back into differently named lists:
		// wcS8Load fills wcKOTeams, and the file written by wcS4Save is read by wcSFLoad into
		// wcSFTeams.
		GameStorage.wcSave(new ArrayList { Team("Spain", 6), Team("Italy", 4) });
		GameStorage.wcS8Save(new ArrayList { Team("France", 9) });
		GameStorage.wcS4Save(new ArrayList { Team("Germany", 1), Team("Uruguay", 7) });
		GameStorage.wcFinalSave(new ArrayList { Team("England", 5) });
		GameStorage.wcLoad();
		GameStorage.wcS8Load();
		GameStorage.wcSFLoad();
		GameStorage.wcFinalLoad();
		Assert.Equal(new[] { "Spain6", "Italy4" }, Names(GameConstants.wcPlayingTeams));
		Assert.Equal(new[] { "France9" }, Names(GameConstants.wcKOTeams));
		Assert.Equal(new[] { "Germany1", "Uruguay7" }, Names(GameConstants.wcSFTeams));
		Assert.Equal(new[] { "England5" }, Names(GameConstants.wcFinalTeams));

		// Kept so the end of the test can show that a refused load never replaced wcFinalTeams.
		ArrayList final = GameConstants.wcFinalTeams;
		// Each refused file is closed again: the next save of its list goes through.
		foreach (var (save, load) in new (System.Action<ArrayList>, System.Action)[] { (GameStorage.wcSave, GameStorage.wcLoad), (GameStorage.wcS8Save, GameStorage.wcS8Load), (GameStorage.wcS4Save, GameStorage.wcSFLoad), (GameStorage.wcFinalSave, GameStorage.wcFinalLoad) })
		{
			// A Hashtable is not a tournamentTeam, so reading this file back is expected to throw
			// SerializationException rather than load the list.
			save(new ArrayList { new Hashtable { { "x", 1 } } });
			Assert.Throws<SerializationException>(load);
			save(new ArrayList());
		}
		// After the loop the final file holds an empty list, but it was never loaded again, and
		// the refused load before it did not assign, so the earlier list instance is still in
		// place.
		Assert.Same(final, GameConstants.wcFinalTeams);
	}

	[Fact]
	public void TournamentDrawsOneOpponentOnceWhoIsPlacedInTheArena()
	{
		TestScene.Reset();
		// With the tournament flag off, the manager is expected to remove its own object within
		// one frame and leave instance null.
		ControllerScript.isTorunament = false;
		new GameObject("Off").AddComponent<TorunametManagerScript>();
		Engine.RunFrame();
		Assert.True(GameObject.Find("Off") == null && TorunametManagerScript.instance == null);

		ControllerScript.isTorunament = true;
		ControllerScript.team1 = "Brazil";
		// team2 is read straight after AddComponent, so the draw has already happened during that
		// call, before any frame runs.
		TorunametManagerScript first = new GameObject("First").AddComponent<TorunametManagerScript>();
		int drawn = ControllerScript.team2;
		// A second manager must not draw again: after the frame its object is gone, instance is
		// still the first one, and team2 is unchanged.
		new GameObject("Second").AddComponent<TorunametManagerScript>();
		Engine.RunFrame();
		// Reset at once because the flag is static and would carry into later tests.
		ControllerScript.isTorunament = false;
		Assert.Same(first, TorunametManagerScript.instance);
		Assert.True(GameObject.Find("Second") == null);
		Assert.Equal(drawn, ControllerScript.team2);
		// Inclusive range, so nine opponent indexes (0 to 8) are possible. The next line checks
		// that the draw never yields team1's own entry in getArrayOfTeams.
		Assert.InRange(drawn, 0, 8);
		Assert.NotEqual("Brazil", ControllerScript.getArrayOfTeams()[drawn]);

		wcTournament cup = new wcTournament();
		// From five teams, intialized with 1 and 3 is expected to keep B, C and D; all have 0
		// points, hence the "0" suffix in the names.
		cup.intialized(new ArrayList { Team("A"), Team("B"), Team("C"), Team("D"), Team("E") }, 1, 3);
		Assert.Equal(new[] { "B0", "C0", "D0" }, Names(cup.wcTeams));

		// The prefab path is built from the drawn index, so whichever opponent was drawn,
		// EnemyInstantiationScript finds a prefab to load.
		Resources.Register("Prefabs/Opponents/Opponent_" + drawn, () => new GameObject("Opponent"));
		GameObject holder = new GameObject("Holder");
		holder.AddComponent<EnemyInstantiationScript>();
		// The test expects a direct child of the holder named "mixamorig:Hips", placed at this
		// local position and scale; the scale is compared to five decimal places.
		Transform enemy = holder.transform.Find("mixamorig:Hips");
		Assert.Equal(new Vector3(0, 1.142179f, 0), enemy.localPosition);
		Assert.Equal(0.8372937f, enemy.localScale.x, 5);
	}

	[Fact]
	public void AnAchievementUnlockedOnceRaisesTheLevelOnceAndFirstPlayFlagsFollowTheSession()
	{
		TestScene.Reset();
		// The analytics object is created before the Menu scene loads, and the NotNull check after
		// the frame shows that it survives the load.
		new GameObject("GA").AddComponent<GameAnalyticsManager>();
		SceneManager.RegisterScene("Menu", () => { });
		// With the system language set to Unknown, the recorded language is expected to be the
		// enum's name, "Unknown".
		Application.systemLanguage = SystemLanguage.Unknown;
		SceneManager.LoadScene("Menu");
		Engine.RunFrame();
		Assert.NotNull(GameObject.Find("GA"));
		Assert.Equal("Unknown", GameAnalyticsManager.deviceLanaguage);
		Assert.True(GameAnalyticsManager.isUserPlayingFirstTime());
		// Quitting ends the first session, so afterwards the user no longer counts as playing for
		// the first time.
		Application.Quit();
		Assert.False(GameAnalyticsManager.isUserPlayingFirstTime());
		GameAnalyticsManager.userCompleteingMatchFirstTime();
		Assert.False(GameAnalyticsManager.isUserCompleteingMatchFirstTime());
		// resetUserPlayingFirstTime restores both first-time flags, including the match-completion
		// flag cleared just above.
		GameAnalyticsManager.resetUserPlayingFirstTime();
		Assert.True(GameAnalyticsManager.isUserPlayingFirstTime() && GameAnalyticsManager.isUserCompleteingMatchFirstTime());

		// One unlock marks only that achievement, raises the player level to 2 and makes the
		// unlocked count 1.
		AchievementManager.UnlockAchievement(AchievementManager.AchievementNames.WINKNOCKOUT);
		Assert.True(AchievementManager.IsAchievementUnlock(AchievementManager.AchievementNames.WINKNOCKOUT));
		Assert.False(AchievementManager.IsAchievementUnlock(AchievementManager.AchievementNames.WINTOURNAMENT));
		Assert.Equal(2, AchievementManager.getPlayerLevel());
		Assert.Equal(1, AchievementManager.getTotalNumberOfAchievementsUnlocked());
	}

	[Fact]
	public void CrowdAndGroundArtAnimateAndPickATextureSet()
	{
		TestScene.Reset();
		// Registers textures 1 to 5 for both backgrounds and grounds, because GroundTextures picks
		// one set number in that range and loads a copy, hence the "(Clone)" names.
		for (int i = 1; i <= 5; i++)
		{
			Resources.Register("Textures/" + i, new Texture2D { name = "bg" + i });
			Resources.Register("Textures/g" + i, new Texture2D { name = "g" + i });
		}
		Material sheet = new Material(), crowdMat = new Material(), bg = new Material(), ground = new Material();
		Texture2D a = new Texture2D(), b = new Texture2D();
		GameObject arena = new GameObject("Arena");
		UVScrollForCrowd scroll = arena.AddComponent<UVScrollForCrowd>();
		scroll.spriteSheetMaterial = sheet;
		// A 4 by 2 sheet of 8 frames at 10 frames per second; the expected scale (0.25, 0.5) is
		// one tile, a quarter wide and half high, and the expected x offset after 0.55 s is one
		// tile step.
		scroll.spriteCount = 8; scroll.uvAnimationTileX = 4; scroll.uvAnimationTileY = 2; scroll.framesPerSecond = 10;
		GroundTextures floor = arena.AddComponent<GroundTextures>();
		floor.bg = bg; floor.ground = ground;
		TextureSwitcher crowd = Build<TextureSwitcher>("Crowd", c => { c.crowd = new[] { a, b }; c.CrowdMat = crowdMat; });

		Engine.Run(0.55f);
		int n = GroundTextures.TexturesNumber;
		Assert.InRange(n, 1, 5);
		Assert.Equal("bg" + n + "(Clone)", bg.mainTexture.name);
		Assert.Equal("g" + n + "(Clone)", ground.mainTexture.name);
		Assert.Equal(new Vector2(0.25f, 0f), sheet.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.5f), sheet.GetTextureScale("_MainTex"));
		// The crowd shows texture a after 0.55 s and b after another 0.5 s. Idle then holds b for
		// a whole second, and Celebrate restarts the swap from a.
		Assert.Same(a, crowdMat.mainTexture);
		Engine.Run(0.5f);
		Assert.Same(b, crowdMat.mainTexture);
		crowd.Idle();
		Engine.Run(1f);
		Assert.Same(b, crowdMat.mainTexture);
		crowd.Celebrate();
		Engine.Run(0.6f);
		Assert.Same(a, crowdMat.mainTexture);
		Engine.Run(0.5f);
		Assert.Same(b, crowdMat.mainTexture);
		TestScene.NoErrors();
	}

	[Fact]
	public void ShortLivedAndMenuOnlyObjectsComeAndGo()
	{
		TestScene.Reset();
		GameObject self = new GameObject("Self"), timed = new GameObject("Timed"), player = new GameObject("MenuPlayer");
		// DestroySelf is gone after one frame; TimeToLive lasts until its 1 s LifeTime has passed.
		self.AddComponent<DestroySelf>();
		timed.AddComponent<TimeToLive>().LifeTime = 1f;
		new GameObject("Menu").AddComponent<MenuPlayerController>().player = player;
		// In the fight menu state the menu player is hidden; switching the state to MAIN_MENU
		// shows it again within the next second.
		UFEBridgeScript.state = UFEBridgeScript.MenuState.FIGHT_MENU;
		Engine.RunFrame();
		Assert.True(self == null);
		Assert.False(timed == null || player.activeSelf);
		UFEBridgeScript.state = UFEBridgeScript.MenuState.MAIN_MENU;
		Engine.Run(1f);
		Assert.True(timed == null);
		Assert.True(player.activeSelf);

		// With no network, CheckIfInternet is expected to turn its own object off during
		// AddComponent; carrier data counts as reachable and leaves it on.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(new GameObject("Offline").AddComponent<CheckIfInternet>().gameObject.activeSelf);
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Assert.True(new GameObject("Online").AddComponent<CheckIfInternet>().gameObject.activeSelf);

		GameStatsScript.ownTeamGoals = 3; GameStatsScript.otherTeamPasses = 7;
		// resetStatsData clears the static match statistics, so the sum of the two set here drops
		// from 10 to 0.
		GameStatsScript.resetStatsData();
		Assert.Equal(0, GameStatsScript.ownTeamGoals + GameStatsScript.otherTeamPasses);
		TestScene.NoErrors();
	}

	[Fact]
	public void MoreGamesPanelSlidesOutPausedAndShowsItsButtonsAfterTheSlide()
	{
		TestScene.Reset();
		GameObject slide = new GameObject("Slide"), shade = new GameObject("Shade"), fb = new GameObject("Fb"), rate = new GameObject("Rate");
		MoreGamesSlidingMenuManager menu = Build<MoreGamesSlidingMenuManager>("MoreGames", m =>
		{
			m.slidingBackground = slide; m.transparentBackgroudImage = shade; m.facebookButton = fb; m.rateUsButton = rate;
		});
		// Left alone for 0.8 s, the panel sits closed at x = -334.9, with the shade and the rate
		// button hidden.
		Engine.Run(0.8f);
		Assert.Equal(-334.9f, slide.transform.localPosition.x, 3);
		Assert.False(shade.activeSelf || rate.activeSelf);

		// Opening the panel pauses the game with timeScale 0, yet the slide still moves during the
		// following Engine.Run calls, so it advances on something other than scaled time.
		menu.knobArrowButtonClicked();
		Assert.Equal(0f, Time.timeScale);
		Engine.Run(0.3f);
		// The shade is on by 0.3 s, but the buttons appear only once the slide reaches x = 28.18,
		// at 0.8 s.
		Assert.True(shade.activeSelf);
		Assert.False(rate.activeSelf);
		Engine.Run(0.5f);
		Assert.Equal(28.18f, slide.transform.localPosition.x, 3);
		Assert.True(fb.activeSelf && rate.activeSelf);
		menu.rateusButtonClicked();
		Assert.Contains("play.google.com", Application.LastOpenedURL);

		// A second click closes the panel: timeScale goes back to 1, and the shade and both
		// buttons are hidden at once.
		menu.knobArrowButtonClicked();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(shade.activeSelf || fb.activeSelf || rate.activeSelf);
		TestScene.NoErrors();
	}

	static void DebugScene()
	{
		// The ad components sit on an object tagged "UI"; the panel's ad and banner calls are
		// expected to reach them.
		GameObject ui = new GameObject("UI") { tag = "UI" };
		ui.AddComponent<UnityAdListener>();
		ui.AddComponent<AdController>();
		new GameObject("Panel").AddComponent<TESTING>();
		// The scene's analytics object, reached through Instance before its own Awake has run.
		new GameObject("AnalyticsManager", typeof(AnalyticsManager));
		// rateus is called on the instance found this way during the scene build, before the frame
		// loop has run any Awake on it.
		AnalyticsManager.Instance.rateus();
	}

	[Fact]
	public void DebugPanelShowsAdsAndBannersSwitchesScenesAndCountsLevels()
	{
		TestScene.Reset();
		SceneManager.RegisterScene("First", DebugScene);
		SceneManager.RegisterScene("Second", DebugScene);
		SceneManager.LoadScene("First");
		Engine.RunFrame();
		Assert.True(GameObject.Find("AnalyticsManager") != null);
		TESTING panel = Object.FindObjectOfType<TESTING>();

		// The plain video finishes and the rewarded one is skipped; the list of shown ids only
		// records the two calls in order, whatever their result.
		MonetizationStandIn.MakeReady(AdConstants.unityVideoID, ShowResult.Finished);
		MonetizationStandIn.MakeReady(AdConstants.unityRewardedVideoID, ShowResult.Skipped);
		panel.ironSourceStaticAd();
		panel.IronSourceRewardedAd();
		Assert.Equal(new[] { AdConstants.unityVideoID, AdConstants.unityRewardedVideoID }, MonetizationStandIn.Shown);
		panel.MoreGames();
		Assert.Equal(AdConstants.developerAccountLink, Application.LastOpenedURL);
		panel.OtherBannerShow();
		Assert.Equal("otherBanner", AdvertisementStandIn.Banner);
		panel.AdmobBannerHide();
		Assert.Null(AdvertisementStandIn.Banner);

		// Start and end share one level counter, and each start moves it on, so start, end, start
		// is logged as 1, 1, 2.
		panel.sendLevelAnalyticsOnStart();
		panel.sendLevelAnalyticsOnEnd();
		panel.sendLevelAnalyticsOnStart();
		AnalyticsManager analytics = AnalyticsManager.Instance;
		Assert.Equal("AnalyticsManager", analytics.name);
		Assert.Equal(new[] { "LEVEL_STARTED1", "LEVEL_ENDED1", "LEVEL_STARTED2" },
			Analytics.Events.Where(e => e.name.StartsWith("LEVEL")).Select(e => e.name + e.data["level"]));

		// Loading Second destroys the panel from First but keeps the analytics object, so a new
		// AnalyticsManager created there is removed after a frame and Instance stays the first
		// one.
		panel.nextScene();
		Engine.RunFrame();
		Assert.Equal("Second", SceneManager.GetActiveScene().name);
		Assert.True(panel == null);
		new GameObject("Copy").AddComponent<AnalyticsManager>();
		Engine.RunFrame();
		Assert.Same(analytics, AnalyticsManager.Instance);
		Assert.True(GameObject.Find("Copy") == null);
		// The Second scene built its own panel through DebugScene; its backScene loads First
		// again.
		Object.FindObjectOfType<TESTING>().backScene();
		Engine.RunFrame();
		Assert.Equal("First", SceneManager.GetActiveScene().name);
		TestScene.NoErrors();
	}

	[Fact]
	public void AiSettingsHaveTheirDefaultsAndAnEventCloneIsIndependent()
	{
		AIAdvancedOptions options = new AIAdvancedOptions();
		// A new AIAdvancedOptions is expected to wait 0 s between decisions, filter damage but not
		// attack speed, and give no input while down. A new DamageDefinitions rates veryStrong as
		// 0.25.
		Assert.Equal(0f, options.timeBetweenDecisions);
		Assert.False(options.reactionParameters.enableAttackSpeedFilter || options.reactionParameters.inputWhenDown);
		Assert.True(options.reactionParameters.enableDamageFilter);
		Assert.Equal(0.25f, new DamageDefinitions().veryStrong);

		AIEvent original = new AIEvent { conditions = new[] { new AICondition { boolean = AIBoolean.TRUE } } };
		// Clone is expected to copy the conditions array and each condition, so changing the
		// copy's condition or its enabled flag leaves the original as it was.
		AIEvent copy = (AIEvent)original.Clone();
		copy.conditions[0].boolean = AIBoolean.FALSE;
		copy.enabled = false;
		Assert.NotSame(original.conditions, copy.conditions);
		Assert.Equal(AIBoolean.TRUE, original.conditions[0].boolean);
		Assert.True(original.enabled);
	}

	[Fact]
	public void TouchBridgeReadsControlFreakAndShowsControlsOnlyDuringAMatch()
	{
		TestScene.Reset();
		GameObject bridge = new GameObject("TouchControls");
		bridge.AddComponent<ControlFreak2.UFEBridge>();
		GameObject rig = new GameObject("Rig"), stick = new GameObject("Stick");
		// The rig sits under the bridge object and the stick under the rig; the stick's active
		// state shows whether touch controls are visible.
		rig.transform.SetParent(bridge.transform);
		stick.transform.SetParent(rig.transform);
		ControlFreak2.InputRig inputRig = rig.AddComponent<ControlFreak2.InputRig>();

		// Starting a match makes this rig CF2Input's active rig, and the bridge then returns its
		// axis and button values unchanged, raw or smoothed.
		UFE.StartGame();
		Assert.Same(inputRig, ControlFreak2.CF2Input.activeRig);
		ControlFreak2.CF2Input.SetAxis("Horizontal", -1f);
		ControlFreak2.CF2Input.SetButton("Button1", true);
		Assert.Equal(-1f, UFE.touchControllerBridge.GetAxis("Horizontal"));
		Assert.Equal(-1f, UFE.touchControllerBridge.GetAxisRaw("Horizontal"));
		Assert.True(UFE.touchControllerBridge.GetButton("Button1"));
		Assert.True(stick.activeSelf);

		// Going to the main menu hides the stick, and a new match shows it again.
		UFE.StartMainMenuScreen();
		Assert.False(stick.activeSelf);
		UFE.StartGame();
		Assert.True(stick.activeSelf);
	}
}
