/*
 * Builds a match on the battle screen and checks how the game reacts to the fight engine's events.
 * Build makes objects as a scene or prefab would hold them: Obj for one object, Fill for a
 * component's unset object fields, Fight for a booted game with the stage's tagged ring and touch
 * controls, and Screen for the battle screen prefab that Fight registers under UFE/BattleGUI. Each
 * case calls Fight (or boots or resets on its own), feeds events through UFE's On... calls or sets
 * fighter state directly, advances scene time with Engine.Run and ends with TestScene.NoErrors.
 */
using System;
using System.Reflection;
using ControlFreak2;
using Xunit;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;
using static Build;

/// <summary>Objects a test builds the way a prefab or scene would hold them.</summary>
static class Build
{
	/// <summary>A new object with these components, under parent (a root when null).</summary>
	public static GameObject Obj(GameObject parent, string name, params Type[] components)
	{
		// SetParent with worldPositionStays false keeps the new object's zero local position, so
		// it sits at its parent's origin.
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>Every public object field of c left unset (or only those named) gets a child named after it; a component sits on its own child in a box.</summary>
	public static void Fill(Component c, string names = null)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			// names is split on single spaces; a field already set, or one not named when names is
			// given, is skipped, so fields set by hand before Fill are kept.
			if (f.GetValue(c) != null || (names != null && Array.IndexOf(names.Split(' '), f.Name) < 0)) continue;
			// Only GameObject, Transform and Component fields are filled; a component gets two
			// objects: a Slider field ComboSlider gets a child ComboSliderBox holding a grandchild
			// ComboSlider with the Slider.
			if (t == typeof(GameObject)) f.SetValue(c, Obj(c.gameObject, f.Name));
			else if (t == typeof(Transform)) f.SetValue(c, Obj(c.gameObject, f.Name).transform);
			else if (t.IsSubclassOf(typeof(Component))) f.SetValue(c, Obj(Obj(c.gameObject, f.Name + "Box"), f.Name, t).GetComponent(t));
		}
	}

	/// <summary>
	/// A match on the battle screen: the boot scene, the ring and touch controls of the stage scene (the
	/// main menu keeps the controls as CFButtons), then fighter 1 against fighter 3 (partner 10).
	/// </summary>
	public static DefaultBattleGUI Fight(int level, GameMode mode = GameMode.MapMode, AudioClip music = null)
	{
		TestScene.Boot();
		GameConstants.MapLevelNo = level;
		UFE.gameMode = mode;
		// Enemy 3 with partner 10: the AI's tag-out in the tests brings in "Fighter 10".
		UFEBridgeScript.instance.enemyIndex = 3;
		UFEBridgeScript.instance.enemy2Index = 10;
		HeaderMenuListener.Share.Stage.SetActive(true);
		Obj(null, "CamPos").tag = "CamPosTag";
		Obj(null, "Ring", typeof(Animator)).tag = "RingRig1";
		// The rig is both tagged GameController and stored in GameConstants.CFButtons, which the
		// tests read to see the controls hidden or shown.
		GameObject rig = GameConstants.CFButtons = Obj(null, "Controls");
		rig.tag = "GameController";
		foreach (string t in new[] { "TagBtn", "BlockButton", "joystick", "pauseButton", "ComboButton", "AttackButtons" })
		{
			GameObject control = Obj(rig, t);
			control.tag = t;
			// Each control gets four children named after it without a trailing s, each with an
			// Icon whose sprite is named by control and index: AttackButtons gives four
			// AttackButton children with sprites AttackButtons0 to AttackButtons3.
			for (int i = 0; i < 4; i++)
				Obj(Obj(control, t.TrimEnd('s')), "Icon", typeof(Image)).GetComponent<Image>().sprite = new Sprite { name = t + i };
		}
		// Screen is registered as a builder, so it runs once, at the first load of UFE/BattleGUI,
		// outside the scene.
		Resources.Register("UFE/BattleGUI", Screen);
		Resources.Register("Patch/Chair", () => new GameObject("Chair"));
		UFE.config.selectedStage = new StageOptions { music = music };
		UFE.SetPlayer1(UFE.config.characters[17]);
		UFE.SetPlayer2(UFE.config.characters[3]);
		UFE.StartGame();
		// The screen is in use as soon as StartGame returns; tests read its fields without running
		// a frame.
		return DefaultBattleGUI.Share;
	}

	/// <summary>The battle screen prefab: DefaultBattleGUI with its tag-swap objects, ComboManager, CatchAndStabObject, the tutorial.</summary>
	static GameObject Screen()
	{
		GameObject root = new GameObject("BattleGUI");
		DefaultBattleGUI gui = root.AddComponent<DefaultBattleGUI>();
		ComboManager combo = root.AddComponent<ComboManager>();
		root.AddComponent<CatchAndStabObject>();
		TutorialManager tutorial = Obj(root, "Tutorial").AddComponent<TutorialManager>();
		// Named TagStart because the AI's tag-out is later seen as a current move of that name.
		gui.TagMovRef = new MoveInfo { name = "TagStart" };
		// player1GUI is neither an object nor a component type, so Fill would skip it; its three
		// gauge Images are set here.
		gui.player1GUI = new DefaultBattleGUI.PlayerGUI();
		gui.player1GUI.gaugeMeter = Obj(root, "Gauge", typeof(Image)).GetComponent<Image>();
		gui.player1GUI.gaugeMeter1 = Obj(root, "Gauge1", typeof(Image)).GetComponent<Image>();
		gui.player1GUI.gaugeMeter2 = Obj(root, "Gauge2", typeof(Image)).GetComponent<Image>();
		Fill(gui, "Camera PlayerPartner EnemyPartner PlayerPartnerAnim EnemyPartnerAnim PlayerPartnerPos EnemyPartnerPos one two tagButtonDummy RestartPos1 RestartPos2");
		gui.Camera.AddComponent<CutSceneCamera>();
		gui.tagButtonDummy.AddComponent<Animator>();
		// Post is child 0 of each partner position; the tag-swap test counts the models under it.
		Obj(gui.PlayerPartnerPos, "Post");
		Obj(gui.EnemyPartnerPos, "Post");
		// The four button slots stay null here; the tests read them filled once the screen runs.
		combo.ComboButtons = new GameObject[4];
		combo.AttackButtons = new GameObject[4];
		combo.comboBase = new GameObject[3];
		// Each combo base has Frame as child 0 and an Icon Image as child 1, the order the gauge
		// test reads.
		for (int i = 0; i < 3; i++)
		{
			combo.comboBase[i] = Obj(root, "ComboBase" + i);
			Obj(combo.comboBase[i], "Frame");
			Obj(combo.comboBase[i], "Icon", typeof(Image));
		}
		Fill(combo, "ComboSlider");
		tutorial.TutorialButtonText = new Text[11];
		for (int i = 0; i < 11; i++) tutorial.TutorialButtonText[i] = Obj(root, "Prompt" + i, typeof(Text)).GetComponent<Text>();
		tutorial.BasicButtons = new GameObject[6];
		tutorial.ComboButtons = new GameObject[4];
		Fill(tutorial, "arrowUp arrowDown arrowLeft arrowRight blockArrow staminaArrow comboArrow tagArrow");
		return root;
	}
}

/// <summary>The battle screen on the engine's events, combo gauges, tutorial, pin meter, camera and sound.</summary>
public class FightTests
{
	static MoveInfo Move(string name, int number = 0) { return new MoveInfo { name = name, movenumber = number }; }

	[Fact]
	public void GameBeginPlaysTheStageMusicAndShowsTheTagButtonAfterSixSeconds()
	{
		AudioClip music = new AudioClip { name = "StageMusic" };
		DefaultBattleGUI gui = Fight(2, music: music);   // GameConstants.TagButton is not known yet
		Assert.Same(music, GameObject.Find("UFE").GetComponent<AudioSource>().clip);
		Assert.Equal("TagBtn", GameConstants.TagButton.tag);
		Assert.False(GameConstants.TagButton.activeSelf);
		Assert.False(gui.tagButtonDummy.activeSelf);
		// 5.5 s is still inside the wait; 5.5 + 0.6 = 6.1 s is past six seconds, when the tag
		// button shows and TagFull is set.
		Engine.Run(5.5f);
		Assert.False(GameConstants.TagButton.activeSelf);
		Engine.Run(0.6f);
		Assert.True(GameConstants.TagButton.activeSelf);
		Assert.True(GameConstants.TagFull);
		Assert.False(TutorialManager.Share.gameObject.activeSelf);
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData(GameMode.MapMode, true, "VersusModeAfterBattleScreen", 3)]
	[InlineData(GameMode.StoryMode, true, "StoryModeCongratulationsScreen", 3)]
	[InlineData(GameMode.StoryMode, false, "StoryModeContinueScreen", 0)]
	public void GameEndOpensTheNextScreenByModeWithTheStarsWon(GameMode mode, bool playerWins, string screen, int stars)
	{
		DefaultBattleGUI gui = Fight(2, mode);
		CharacterInfoEditor.CharacterInfo me = ControlsScript.Share1.myInfo, enemy = ControlsScript.Share.myInfo;
		me.characterDescription = "me";
		// Winner first, loser second: a win gives 3 stars in either mode, a story-mode loss gives
		// 0 and the continue screen.
		UFE.OnGameEnds(playerWins ? me : enemy, playerWins ? enemy : me);
		Assert.Equal(screen, UFE.currentScreenName);
		Assert.Equal(stars, gui.starsAcheived);
		Assert.Equal((playerWins ? me : enemy).characterName, UFEBridgeScript.instance.winnerName);
		TestScene.NoErrors();
	}

	[Fact]
	public void PlayerPicksUpAPropAndHoldsItInHisLeftHand()
	{
		DefaultBattleGUI gui = Fight(2);
		// The hand is added under player 1's character with the bone name the game attaches the
		// chair to; the AI is switched on next so the check below shows the pick-up turning it
		// off.
		Transform hand = Obj(ControlsScript.Share1.character, "mixamorig:LeftHand").transform;
		UFE.SetCPU(2, true);
		UFE.OnMove(Move("CatchObject0"), ControlsScript.Share1.myInfo);
		Assert.Equal("Chair(Clone)", gui.chair.name);
		Assert.Equal("Player1", GameConstants.PlayerInAction);
		Assert.False(UFE.GetCPU(2));
		Assert.False(gui.Camera.activeSelf);
		UFE.OnMove(Move("StabObject0"), ControlsScript.Share1.myInfo);
		Assert.Same(hand, gui.chair.transform.parent);
		// Stabbing parents the chair to the hand at a fixed local offset and sets stop to 1.
		Assert.Equal(new Vector3(0.05f, 0.05f, 0.135f), gui.chair.transform.localPosition);
		Assert.Equal(1, CatchAndStabObject.Share.stop);
		TestScene.NoErrors();
	}

	[Fact]
	public void DodgesAndWalksTiltTheRingAndHeavyHitsShakeIt()
	{
		Fight(2);
		Transform stage = HeaderMenuListener.Share.Stage.transform;
		UFE.OnMove(Move("DodgeRight"), ControlsScript.Share1.myInfo);
		Engine.Run(0.6f);
		Assert.Equal(30f, stage.eulerAngles.y, 2);
		UFE.OnBasicMove(BasicMoveReference.MoveBack, ControlsScript.Share1.myInfo);
		Engine.Run(0.7f);
		// Each step back or forward takes 3 degrees off: 30 to 27 for player 1 moving back, 27 to
		// 24 for the left-facing player 2 moving forward.
		Assert.Equal(27f, stage.eulerAngles.y, 2);
		UFE.OnBasicMove(BasicMoveReference.MoveForward, ControlsScript.Share.myInfo);   // player 2 faces left
		Engine.Run(0.7f);
		Assert.Equal(24f, stage.eulerAngles.y, 2);
		UFE.OnHit(null, Move("Combo2"), ControlsScript.Share.myInfo);
		Assert.Equal("Combo_Low", GameObject.FindGameObjectWithTag("RingRig1").GetComponent<Animator>().PlayedState);
		TestScene.NoErrors();
	}

	[Fact]
	public void ComboMoveEmptiesItsGaugeAndAttackPressesMoveTheHighlight()
	{
		Fight(2);
		Engine.Run(1f);
		// Combo4 with move number 2 empties currentGaugePoints1 down to 1 and hides the fight
		// camera until player 1 is back to Idle.
		UFE.OnMove(Move("Combo4", 2), ControlsScript.Share1.myInfo);
		Assert.Equal(1f, UFE.config.player1Character.currentGaugePoints1);
		Assert.False(DefaultBattleGUI.Share.Camera.activeSelf);
		UFE.OnBasicMove(BasicMoveReference.Idle, ControlsScript.Share1.myInfo);
		Assert.True(DefaultBattleGUI.Share.Camera.activeSelf);
		GameObject[] attack = ComboManager.Share.AttackButtons;
		Assert.True(attack[0].activeSelf && !attack[1].activeSelf);
		UFE.OnButton(ButtonPress.Button1, ControlsScript.Share1.myInfo);
		Engine.Run(0.3f);
		Assert.True(attack[1].activeSelf && !attack[0].activeSelf);
		TestScene.NoErrors();
	}

	[Fact]
	public void LowOnLifeTheAiTagsOutWhilePlayerOneIsNotMidMoveAndItsPartnerComesIn()
	{
		Fight(3);
		Engine.Run(6.1f);
		ControlsScript me = ControlsScript.Share1, ai = ControlsScript.Share;
		ai.myInfo.currentLifePoints = 300f;
		me.currentMove = Move("PunchStandingLight");
		// The same life change is sent twice: first while player 1 is in a punch, then with no
		// move.
		UFE.OnLifePointsChange(300f, ai.myInfo);
		Engine.Run(1f);
		Assert.Null(ai.currentMove);   // player 1 (Share1) is mid-move: no tag-out
		me.currentMove = null;
		UFE.OnLifePointsChange(300f, ai.myInfo);
		Engine.Run(0.6f);
		Assert.Equal("TagStart", ai.currentMove.name);

		UFE.OnMove(Move("DashBackTag"), ai.myInfo);   // the engine goes on from TagStart to the tag run
		// The tag run locks movements for its 3.2 s; afterwards partner 10 is in with the AI's 300
		// life kept in lifePointsE1, the opponent's counter at 1 and the tag button back.
		Assert.True(UFE.config.lockMovements);
		Engine.Run(3.2f);
		Assert.Equal("Fighter 10", ControlsScript.Share.myInfo.characterName);
		Assert.Equal(300f, GameConstants.lifePointsE1);
		Assert.Equal(1, GameConstants.TagCounterOp);
		Assert.False(UFE.config.lockMovements);
		Assert.True(GameConstants.TagButton.activeSelf);
		TestScene.NoErrors();
	}

	[Fact]
	public void PlayersTagRunSwapsInHisPartnerAndRestartsTheMatch()
	{
		DefaultBattleGUI gui = Fight(2);
		Engine.Run(1f);
		ControlsScript.Share1.myInfo.currentLifePoints = 1200f;
		UFE.OnMove(Move("DashBackTag"), ControlsScript.Share1.myInfo);
		// A player's tag locks inputs, hides the touch controls and starts the partner's
		// TurnAndRun; 3.2 s later fighter 8 is in, 1200 is kept in lifePointsP1 and the AI is on
		// again.
		Assert.True(GameConstants.Tag);
		Assert.True(UFE.config.lockInputs);
		Assert.False(GameConstants.CFButtons.activeSelf);
		Assert.Equal("TurnAndRun", gui.PlayerPartnerAnimB.PlayedState);
		Engine.Run(3.2f);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameObject>(), o => o.name == "PlayerPartnerPosB");   // the restart's anchor alone
		Assert.Equal("Fighter 8", ControlsScript.Share1.myInfo.characterName);
		Assert.Equal(1200f, GameConstants.lifePointsP1);
		Assert.Equal(1, GameConstants.TagCounter);
		Assert.False(UFE.config.lockInputs);
		Assert.True(UFE.GetCPU(2));
		TestScene.NoErrors();
	}

	[Fact]
	public void TagSwapsKeepEachFightersLifeGiveBackTheControlsAndCameraAndLeaveOneModelAtTheCorner()
	{
		DefaultBattleGUI gui = Fight(3);
		// The 900 set here is what player 1's partner comes in with at the first swap.
		GameConstants.setHealth(24, 900);
		Engine.Run(1f);
		ControlsScript.Share1.myInfo.currentLifePoints = 700f;
		ControlsScript.Share.myInfo.currentLifePoints = 250f;
		// Runs one side's DashBackTag for 3.2 s, checks the controls are back and returns both
		// fighters as current/max life, player 1 first.
		string Swap(ControlsScript side)
		{
			UFE.OnMove(Move("DashBackTag"), side.myInfo);
			Engine.Run(3.2f);
			Assert.True(GameConstants.CFButtons.activeSelf);
			Func<ControlsScript, string> life = c => c.myInfo.currentLifePoints + "/" + c.myInfo.lifePoints;
			return life(ControlsScript.Share1) + " " + life(ControlsScript.Share);
		}
		Assert.Equal("900/900 250/1750", Swap(ControlsScript.Share1));   // the partner comes in with his stored health
		UFE.OnBasicMove(BasicMoveReference.Idle, ControlsScript.Share1.myInfo);
		Assert.True(gui.Camera.activeSelf);
		Assert.Equal("700/1000 250/1750", Swap(ControlsScript.Share1));   // fighter 1 comes back as he left
		// After two swaps by player 1 the corner's Post holds one model, not two.
		Assert.Equal(1, gui.PlayerPartnerPos.transform.GetChild(0).childCount);
		Assert.Equal("700/1000 1750/1750", Swap(ControlsScript.Share));
		Assert.Equal("700/1000 1750/1750", Swap(ControlsScript.Share));   // above 80 % the AI's tag is cancelled
		// 1000 of 1750 is about 57 %, under the 80 % bar, so only the level stops this tag.
		ControlsScript.Share.myInfo.currentLifePoints = 1000f;
		GameConstants.MapLevelNo = 2;   // and on levels 1-2
		Assert.Equal("700/1000 1000/1750", Swap(ControlsScript.Share));
		// Only the opponent's first swap counted: the two cancelled tags leave TagCounterOp at 1.
		Assert.Equal(1, GameConstants.TagCounterOp);
		TestScene.NoErrors();
	}

	[Fact]
	public void StaminaFillsTheGaugesAndAFullGaugeShowsItsComboButtonUntilItIsEmptied()
	{
		Fight(2);
		ComboManager combo = ComboManager.Share;
		GameConstants.unlockComboSelect(0, 2);
		GameConstants.setStamina(GameConstants.getCurrentPlayer(), 14f);   // 14 / 0.4 = 35 a second
		Engine.Run(1f);
		// After one second the first gauge holds about 35 and the second fills slower, 24 to 32.
		Assert.InRange(UFE.config.player1Character.currentGaugePoints, 30f, 40f);
		Assert.InRange(UFE.config.player1Character.currentGaugePoints1, 24f, 32f);
		// Combo 2, unlocked into slot 0, has its button at ComboButtons[1]: buttons are indexed by
		// combo number less one, bases by slot.
		GameObject button = combo.ComboButtons[1];
		Assert.False(button.activeSelf);
		// 2.9 s in all fills enough to show combo 2's button at its fixed place.
		Engine.Run(1.9f);
		Assert.True(button.activeSelf);
		Assert.Equal(new Vector3(-131.4f, -140.8f, 0f), button.transform.localPosition);
		// The button's icon is the sprite on comboBase[0]'s child 1, the Icon that Screen builds
		// after Frame.
		Assert.Same(button.transform.GetChild(0).GetComponent<Image>().sprite, combo.comboBase[0].transform.GetChild(1).GetComponent<Image>().sprite);
		// Emptying gauge 1 hides the button again within 0.1 s; SliderSet passes its value
		// straight to ComboSlider.
		combo.onEmptyGauge1();
		Engine.Run(0.1f);
		Assert.False(button.activeSelf);
		combo.SliderSet(0.5f);
		Assert.Equal(0.5f, combo.ComboSlider.value);
		TestScene.NoErrors();
	}

	[Fact]
	public void DailyChallengeOpponentsGaugeFillsAtTheDailyRate()
	{
		Fight(2, GameMode.DailyChallenge);
		// 1.7 s leaves one second of filling after 0.7 s: 70 / 2 = 35, within 30 to 40.
		Engine.Run(1.7f);
		Assert.InRange(UFE.config.player2Character.currentGaugePoints, 30f, 40f);   // 70 / 2 a second from 0.7 s
		TestScene.NoErrors();
	}

	[Fact]
	public void FirstLevelTutorialTeachesMovingAttackingBlockingAndFinishing()
	{
		DefaultBattleGUI gui = Fight(1);
		TutorialManager t = TutorialManager.Share;
		ControlsScript me = ControlsScript.Share1;
		Engine.Run(0.5f);
		Assert.True(t.arrowLeft.enabled && t.TutorialButtonText[0].enabled);
		Assert.False(gui.player1GUI.gaugeMeter.enabled);
		Assert.False(UFE.GetCPU(2));
		foreach (var (axis, value) in new[] { ("P1KeyboardHorizontal", 1f), ("P1KeyboardHorizontal", -1f), ("P1KeyboardVertical", 1f), ("P1KeyboardVertical", -1f) })
		{
			CF2Input.SetAxis(axis, value);
			Engine.RunFrame();
		}
		Engine.Run(1.1f);
		Assert.Equal("Block", t.ButtonName);
		Assert.True(t.BasicButtons[1].activeSelf && t.TutorialButtonText[1].enabled);
		// A light punch held for 0.5 s, then released, moves the tutorial on to its blocking
		// prompt, prompt 5.
		me.currentMove = Move("PunchStandingLight");
		Engine.Run(0.5f);
		me.currentMove = null;
		Engine.Run(0.6f);
		Assert.True(t.BlockEnable && t.TutorialButtonText[5].enabled);
		// A high block for one frame moves on to the combo step; half a second later player 1 has
		// 500 gauge points and the gauge shows, with the AI still off.
		me.currentBasicMove = BasicMoveReference.BlockingHighPose;
		Engine.RunFrame();
		Assert.Equal("Combo", t.ButtonName);
		Engine.Run(0.5f);
		Assert.False(UFE.GetCPU(2) || t.TutorialButtonText[5].enabled);
		Assert.Equal(500f, UFE.config.player1Character.currentGaugePoints);
		Assert.True(gui.player1GUI.gaugeMeter.enabled);
		// Stunning the opponent ends the tutorial; 3.6 s later it is hidden and tutorialOn is
		// cleared.
		ControlsScript.Share.currentSubState = SubStates.Stunned;
		Engine.RunFrame();
		Assert.Equal("end", t.ButtonName);
		Engine.Run(3.6f);
		Assert.False(t.gameObject.activeSelf);
		Assert.False(GameConstants.tutorialOn);
		TestScene.NoErrors();
	}

	[Fact]
	public void SecondLevelTutorialEndsWithTheTagAndTheOpponentFightsOn()
	{
		Fight(2);
		GameConstants.tutorialOn = true;   // as the entrance leaves it; "tag" is still locked
		Engine.Run(0.5f);
		// With tag still locked the second-level tutorial does not show, and the block button's
		// first child stays active.
		Assert.False(TutorialManager.Share.gameObject.activeSelf);
		Assert.True(GameObject.FindGameObjectWithTag("BlockButton").transform.GetChild(0).gameObject.activeSelf);

		Fight(2);
		GameConstants.tutorialOn = true;
		GameConstants.unlockItem("tag");
		GameConstants.unlockComboSelect(0, 2);
		GameConstants.unlockComboSelect(1, 3);
		TutorialManager t = TutorialManager.Share;
		Engine.Run(0.5f);
		Assert.Equal("TagPress", t.ButtonName);
		Assert.True(t.tagArrow.activeSelf && t.TutorialButtonText[9].enabled);
		// Starting the tag run ends the tutorial within a frame; after 3.1 s the AI is back on.
		ControlsScript.Share1.currentMove = Move("DashBackTag");
		Engine.RunFrame();
		Assert.Equal("end", t.ButtonName);
		Assert.False(GameConstants.tutorialOn);
		Engine.Run(3.1f);
		Assert.True(UFE.GetCPU(2));
		Assert.True(ComboManager.Share.ComboButtons[2].activeSelf);   // combo 3's button stays
		Engine.Run(2f);
		Assert.False(t.gameObject.activeSelf);
		TestScene.NoErrors();
	}

	/// <summary>The pin meter: the needle (BackAndForth) on a bar with the target zone, in its dialog.</summary>
	static BackAndForth Meter()
	{
		GameObject bar = Obj(Obj(null, "PinMeter"), "Bar");
		BackAndForth needle = Obj(bar, "Needle", typeof(Animator)).AddComponent<BackAndForth>();
		// trig is the zone object, with a RectTransform and a BoxCollider2D whose width the meter
		// sets.
		needle.trig = Obj(bar, "Zone", typeof(RectTransform), typeof(BoxCollider2D));
		needle.TutorialImage = Obj(bar, "Tutorial");
		return needle;
	}

	[Fact]
	public void NeedleStoppedOutsideTheZoneLeavesThePlayerDownAndInsideItGetsHimUp()
	{
		DefaultBattleGUI gui = Fight(2);
		Engine.Run(1f);
		// KickOutPlay 2 marks a player past the first pin, so touching the zone does not pause for
		// the hint.
		PlayerPrefs.SetInt("KickOutPlay", 2);
		ControlsScript me = ControlsScript.Share1;
		me.isPinned = true;
		BackAndForth meter = Meter();
		Engine.RunFrame();
		// On its first frame the meter puts the needle at -200 and the zone somewhere in 90 to 149
		// with a width of 30, and hides the controls.
		Assert.Equal(-200f, meter.transform.localPosition.x);
		Assert.InRange(meter.trig.transform.localPosition.x, 90f, 149f);
		Assert.Equal(30f, meter.trig.GetComponent<BoxCollider2D>().size.x);
		Assert.False(GameConstants.CFButtons.activeSelf);
		// With no touch of the zone, after 1.75 s "one" is shown and the player stays down; a
		// second later the meter is gone and the controls are back.
		Engine.Run(1.75f);
		Assert.True(gui.one.activeSelf);
		Assert.False(GameConstants.isPinUp);
		Engine.Run(1f);
		Assert.Null(GameObject.Find("PinMeter"));
		Assert.False(gui.one.activeSelf);
		Assert.True(GameConstants.CFButtons.activeSelf);
		Assert.True(me.isPinned);

		meter = Meter();
		Engine.RunFrame();
		Assert.Equal(20f, meter.trig.GetComponent<BoxCollider2D>().size.x);
		// OnTriggerEnter2D is sent by message, as physics would on contact, so the stop lands
		// inside the zone, which is 20 wide on this second meter.
		meter.SendMessage("OnTriggerEnter2D", meter.trig.GetComponent<BoxCollider2D>());
		meter.StopMeter();
		Assert.False(me.isPinned);
		Assert.True(GameConstants.isPinUp);
		Assert.True(GameConstants.TagButton.activeSelf);
		Engine.Run(0.3f);
		Assert.Null(GameObject.Find("PinMeter"));

		PlayerPrefs.SetInt("KickOutPlay", 1);   // a new player's first pin pauses for the hint
		meter = Meter();
		Engine.RunFrame();
		meter.SendMessage("OnTriggerEnter2D", meter.trig.GetComponent<BoxCollider2D>());
		// Touching the zone with KickOutPlay 1 stops time for the hint; stopping the meter brings
		// time scale back to 1 within 0.3 s.
		Assert.Equal(0f, Time.timeScale);
		meter.StopMeter();
		Engine.Run(0.3f);
		Assert.Null(GameObject.Find("PinMeter"));
		Assert.Equal(1f, Time.timeScale);
		TestScene.NoErrors();
	}

	static PinUpDialogListener PinDialog()
	{
		GameObject root = Obj(null, "PinUpDialog");
		PinUpDialogListener dialog = root.AddComponent<PinUpDialogListener>();
		// fillImg's Image fillAmount is the dialog's countdown; a test empties it to time the
		// dialog out.
		dialog.fillImg = Obj(root, "Fill", typeof(Image));
		// One frame lets the dialog start, which stops time (time scale 0).
		Engine.RunFrame();
		return dialog;
	}

	[Fact]
	public void PinDialogStandsThePlayerUpAfterAFinishedRewardedAd()
	{
		Fight(2);
		ControlsScript.Share1.isPinned = true;
		PinUpDialogListener dialog = PinDialog();
		Assert.Equal(0f, Time.timeScale);
		// The rewarded video is made ready with a Finished result, so StandUp shows it and it
		// completes.
		MonetizationStandIn.MakeReady(AdConstants.unityRewardedVideoID, ShowResult.Finished);
		dialog.StandUp();
		Engine.RunFrame();
		Assert.False(ControlsScript.Share1.isPinned);
		Assert.Equal(1f, Time.timeScale);
		Engine.RunFrame();
		Assert.Null(GameObject.Find("PinUpDialog"));
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PinDialogTimedOutOrClosedLosesTheMatch(bool closeButton)
	{
		Fight(2);
		PinUpDialogListener dialog = PinDialog();
		dialog.StandUp();   // no ad is ready
		Engine.RunFrame();
		// Emptying the fill stands for the time running out; either way the player dies, time runs
		// again and the match ends on the after-battle screen.
		if (closeButton) dialog.CloseButton();
		else dialog.fillImg.GetComponent<Image>().fillAmount = 0f;
		Engine.RunFrame();
		Assert.True(ControlsScript.Share1.isDead);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("VersusModeAfterBattleScreen", UFE.currentScreenName);
		Assert.Null(GameObject.Find("PinUpDialog"));
		TestScene.NoErrors();
	}

	[Fact]
	public void FightCameraSwingsRoundToFaceItsTargetAtItsHeight()
	{
		TestScene.Reset();
		Transform target = Obj(null, "Fighter").transform;
		target.position = new Vector3(2f, 1f, 5f);
		target.rotation = Quaternion.Euler(0f, 90f, 0f);   // the fighter faces +x
		CutSceneCamera cam = Obj(null, "Camera").AddComponent<CutSceneCamera>();
		cam.target = target;
		CutSceneCamera.cameraState = CutSceneCamera.GameCameraState.PLAYING;
		Engine.RunFrame();
		Assert.Equal(CutSceneCamera.GameCameraState.OWN_FOCUS, CutSceneCamera.cameraState);
		Engine.Run(5f);
		Vector3 p = cam.transform.position;
		// After 5 s the camera settles 10 units along the fighter's facing: x = 2 + 10 = 12, z
		// stays 5, y near 6, looking at him.
		Assert.Equal(12f, p.x, 2);
		Assert.Equal(5f, p.z, 2);
		Assert.Equal(6f, p.y, 1);
		Assert.True((cam.transform.rotation * Vector3.forward - (target.position - p).normalized).sqrMagnitude < 1E-4f);
		TestScene.NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FightSoundsPlayOnlyWhileSoundIsOn(bool soundOn)
	{
		TestScene.Boot();
		// The setting is made before the sound manager exists; its first frame stops the menu
		// music whether sound is on or off.
		ControllerScript.toggleSoundOnOff(soundOn);
		AudioSource menuMusic = BackgroundMusicController.instance.GetComponent<AudioSource>();
		SoundEffectManager sfx = Obj(null, "Sounds", typeof(AudioSource)).AddComponent<SoundEffectManager>();
		Func<string, AudioSource> source = name =>
		{
			AudioSource s = Obj(sfx.gameObject, name, typeof(AudioSource)).GetComponent<AudioSource>();
			s.clip = new AudioClip { name = name };
			return s;
		};
		sfx.crowdSoundBG = source("Crowd");
		sfx.crowdCheeringVictory = source("Cheering");
		sfx.heartBeatSound = source("Heartbeat");
		sfx.bellSoundClip = new AudioClip { name = "Bell" };
		sfx.deathSoundClip = new[] { new AudioClip { name = "Death" } };
		AudioSource oneShots = sfx.GetComponent<AudioSource>();
		Engine.RunFrame();
		Assert.False(menuMusic.isPlaying);
		Assert.Equal(soundOn, sfx.crowdSoundBG.isPlaying);
		// Bell and death are one-shots on the manager's own AudioSource, so LastOneShot stays null
		// with sound off; heartbeat and cheering play on their own sources.
		sfx.playBellSoundClip();
		Assert.Equal(soundOn ? "Bell" : null, oneShots.LastOneShot?.name);
		sfx.playHeartBeatSound();
		Assert.Equal(soundOn, sfx.heartBeatSound.isPlaying);
		sfx.playPlayerDeathSound();
		Assert.Equal(soundOn, sfx.crowdCheeringVictory.isPlaying);
		Assert.Equal(soundOn ? "Death" : null, oneShots.LastOneShot?.name);
		TestScene.NoErrors();
	}
}
