/*
 * Runs the entrance cut-scene components WarmUpPlayersMenuListenerBoxing1 and
 * WarmUpPlayersMenuListenerBoxing from a newly instantiated prefab to the start of the match.
 * Entrance<T> boots the game, makes the versus menu's picks and registers a prefab builder that
 * fills the component's unset object fields and runs the test's setup (Cutscene or Tunnel) before
 * the prefab is instantiated. The tests then advance scene time or press the skip buttons
 * directly, and end on the fighters' names and the entrance object being gone.
 */
using System;
using Xunit;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using static Build;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>The entrance cut-scenes before a fight, from their prefab's start to the match.</summary>
public class EntranceTests
{
	/// <summary>The versus menu's state (player 1 picked, enemy 3 chosen, the four fighters shown, tagged), then the entrance prefab.</summary>
	static T Entrance<T>(Action<T> build) where T : MonoBehaviour
	{
		TestScene.Boot();
		UFEBridgeScript.instance.selectMyPlayer();
		UFEBridgeScript.instance.enemyIndex = 3;
		UFEBridgeScript.instance.enemyName = "Fighter 3";
		foreach (string tag in new[] { "Player1", "PlayerPartner", "Player2", "EnemyPartner" })
			Obj(null, tag, typeof(Animator)).tag = tag;
		// The builder runs at the first Load only, on an object not yet in the scene, so Fill and
		// build set every field before Instantiate makes the scene copy; each call registers a
		// fresh builder for the path.
		Resources.Register("SubMenus/WarmUpPlayersMenuBoxing", () =>
		{
			GameObject root = new GameObject("WarmUp");
			T menu = root.AddComponent<T>();
			Fill(menu);
			build(menu);
			return root;
		});
		// GetComponent is taken on the instantiated copy, so the test holds the scene object, not
		// the prefab.
		return ((GameObject)Object.Instantiate(Resources.Load("SubMenus/WarmUpPlayersMenuBoxing"))).GetComponent<T>();
	}

	static void Cutscene(WarmUpPlayersMenuListenerBoxing1 w)
	{
		w.SkipButtons = new Button[3];
		for (int i = 0; i < 3; i++) w.SkipButtons[i] = Obj(w.gameObject, "Skip" + i, typeof(Button)).GetComponent<Button>();
		w.animSet = new AnimationClip[9];
		for (int i = 0; i < 9; i++) w.animSet[i] = new AnimationClip { name = "Entrance" + i };
		w.Cam1.AddComponent<Animator>();
		// A walk end 30 units along z gives the walk-in a distance, so the player's position
		// changes within the first half second.
		w.PlayerWalk1end.transform.position = new Vector3(0f, 0f, 30f);
	}

	[Fact]
	public void EntranceFliesOverTheVenueWalksBothTeamsInAndStartsTheFight()
	{
		var w = Entrance<WarmUpPlayersMenuListenerBoxing1>(Cutscene);
		Engine.RunFrame();
		Assert.Equal("EnvironmentShow", w.Cam1.GetComponent<Animator>().PlayedState);
		Assert.Equal(-50f, w.player1.transform.position.y);
		Assert.True(w.SkipButtons[0].gameObject.activeSelf);
		Assert.Equal("banner", AdvertisementStandIn.Banner);
		// 6.1 s lets the flyover end and the walk-in be rolled, so rand holds one of the four
		// routes.
		Engine.Run(6.1f);
		Assert.InRange(w.rand, 1, 4);
		Assert.Equal("CutScene1", BackgroundMusicController.instance.GetComponent<AudioSource>().clip.name);
		// 44 s more runs out both teams' passes: the fight holds both names, the banner is gone
		// and the entrance is destroyed.
		Engine.Run(44f);
		Assert.Equal("You", ControlsScript.Share1.myInfo.characterName);
		Assert.Equal("Fighter 3", ControlsScript.Share.myInfo.characterName);
		Assert.Null(AdvertisementStandIn.Banner);
		Assert.Null(Object.FindObjectOfType<WarmUpPlayersMenuListenerBoxing1>());
		TestScene.NoErrors();
	}

	// Seeds that roll each walk-in: 1 ramp, 2 car, 3 bike, 4 corridor.
	[Theory]
	[InlineData(1, 1)]
	[InlineData(3, 2)]
	[InlineData(0, 3)]
	[InlineData(2, 4)]
	public void SkipButtonsRunEachTeamsWalkInAndRingSceneThenTheFight(int seed, int route)
	{
		var w = Entrance<WarmUpPlayersMenuListenerBoxing1>(Cutscene);
		Engine.RunFrame();
		GameObject player = w.player1;
		// Seeding just before skipButton1 fixes the route rolled in the next frame; seed 3, for
		// example, gives route 2, so only the car is active.
		Random.InitState(seed);
		w.skipButton1();
		Engine.RunFrame();
		Assert.Equal(route, w.rand);
		Assert.Equal(route == 2, w.car.activeSelf);
		Assert.Equal(route == 3, w.bike.activeSelf);
		Assert.Equal(route == 1 || route == 4, w.Cam2.activeSelf);
		Assert.Equal("You", w.player1Name.text);
		Vector3 start = player.transform.position;
		Engine.Run(0.5f);
		Assert.NotEqual(start, player.transform.position);
		Assert.True(w.SkipButtons[1].gameObject.activeSelf);

		w.skipButton2();
		// skipButton2 moves on at once, without a frame: the player is parented to GroundPosition
		// and plays Jump.
		Assert.Same(w.GroundPosition, player.transform.parent);
		Assert.Equal("Jump", player.GetComponent<Animator>().PlayedState);
		Assert.True(w.SkipButtons[2].gameObject.activeSelf);

		w.skipButton3();
		Assert.Same(w.PlayerStandOnRingSide, player.transform.parent);
		// After skipButton3 the same field refers to the Player2-tagged fighter: the second pass
		// walks the enemy team in.
		Assert.Same(GameObject.FindGameObjectWithTag("Player2"), w.player1);
		Assert.True(w.SkipButtons[0].gameObject.activeSelf);

		w.skipButton1();
		Engine.RunFrame();
		w.skipButton2();
		w.skipButton3();
		Assert.Equal("Fighter 3", ControlsScript.Share.myInfo.characterName);
		Assert.Equal(30f, Camera.main.fieldOfView);
		TestScene.NoErrors();
	}

	[Fact]
	public void EnemyPassFliesOverTheVenueAndRollsItsOwnWalkInAfterThePlayersTeamWasSkipped()
	{
		var w = Entrance<WarmUpPlayersMenuListenerBoxing1>(Cutscene);
		Engine.Run(3f);
		w.skipButton1();
		Engine.RunFrame();
		w.skipButton2();
		w.skipButton3();
		Engine.RunFrame();
		Assert.Equal("EnvironmentShow3", w.Cam1.GetComponent<Animator>().PlayedState);
		Engine.Run(3.1f);   // the player's pass would have ended its flyover now
		// rand is 0 again: the player's roll was cleared and the enemy pass has not rolled its own
		// walk-in yet.
		Assert.Equal(0, w.rand);
		Assert.Equal("Crowd", BackgroundMusicController.instance.GetComponent<AudioSource>().clip.name);
		TestScene.NoErrors();
	}

	static void Tunnel(WarmUpPlayersMenuListenerBoxing w)
	{
		w.materialsArray = new Material[4];
		w.texturesArrayVariation1 = new Texture[4];
		w.texturesArrayVariation2 = new Texture[4];
		w.texturesArrayVariation3 = new Texture[4];
		for (int i = 0; i < 4; i++)
		{
			w.materialsArray[i] = new Material();
			w.texturesArrayVariation1[i] = w.texturesArrayVariation2[i] = w.texturesArrayVariation3[i] = new Texture2D();
		}
		// The tunnel ends 1000 units along z; after 2 s the camera is checked to be between 1 and
		// 999, inside it.
		w.EndTunnelPos.transform.position = new Vector3(0f, 0f, 1000f);
	}

	[Fact]
	public void OlderEntranceFliesThroughTheTunnelWalksTheRampAndStartsTheFight()
	{
		var w = Entrance<WarmUpPlayersMenuListenerBoxing>(Tunnel);
		Engine.Run(2f);
		Assert.NotNull(w.materialsArray[0].mainTexture);
		Assert.InRange(w.Cam1.transform.position.z, 1f, 999f);
		Engine.Run(13f);
		Assert.True(w.Cam2.activeSelf);
		Assert.Equal("Entrance", w.player1.GetComponent<Animator>().PlayedState);
		Assert.Equal("You", w.player1Name.text);
		Engine.Run(41f);
		Assert.Equal("Fighter 3", ControlsScript.Share.myInfo.characterName);
		TestScene.NoErrors();
	}

	[Fact]
	public void SkipCutsceneStartsTheFightAtOnce()
	{
		var w = Entrance<WarmUpPlayersMenuListenerBoxing>(Tunnel);
		Engine.RunFrame();
		// One frame in, SkipCutscene ends the entrance: the next frame has the fight set up and
		// the entrance object destroyed.
		w.SkipCutscene();
		Engine.RunFrame();
		Assert.Equal("Fighter 3", ControlsScript.Share.myInfo.characterName);
		Assert.Null(Object.FindObjectOfType<WarmUpPlayersMenuListenerBoxing>());
		TestScene.NoErrors();
	}
}
