// Stand-in for the fighting engine (UFE) itself, as the game modified it: its settings
// (UFE.config), game mode, CPU switches, music and sound, screens, match start and events.
//
// Host-facing API (stand-in only where marked):
// - Characters: fill UFE.config.characters (index = the game's fighter id; 31 blank entries by
//   default) and, if wanted, UFE.config.stages.
// - Screens: UFE.StartXScreen() loads the prefab registered with the Unity stand-in under the
//   Resources path "UFE/X" (ScreenPath: "UFE/MainMenuScreen", "UFE/OptionsScreen",
//   "UFE/CharacterSelectionScreen", "UFE/StageSelectionScreen", "UFE/VersusModeScreen",
//   "UFE/VersusModeAfterBattleScreen", "UFE/StoryModeOpeningScreen",
//   "UFE/StoryModeContinueScreen", "UFE/StoryModeCongratulationsScreen", and "UFE/BattleGUI" for
//   the battle screen), calls OnHide on the current screen and destroys it, instantiates the new
//   one and calls OnShow on its UFEScreen. An unregistered screen logs a warning and shows nothing.
// - Picks: SetPlayer1/2 (and CharacterSelectionScreen.TrySelectCharacter) store a copy of the
//   roster entry in config.player1Character / player2Character; the match runs on those copies.
// - Match: StartGame(fadeTime) (also reached by StageSelectionScreen.TrySelectStage, at once;
//   after fadeTime real seconds of frames otherwise) builds the root
//   "Game" with children "Player1" and "Player2" (a ControlsScript each, the character's prefab
//   instantiated as child 0), sets ControlsScript.Share1/Share, shows "UFE/BattleGUI" unless it
//   is already the current screen, then fires OnGameBegin(player1, player2, stage) and
//   OnRoundBegins(1). ControlsScript.EndGame / DontPinUp fire OnGameEnds(winner, loser). Any
//   other Start*Screen ends the match (destroys "Game").
// - Events: public static delegate fields; the host or a test fires them as the engine would,
//   e.g. UFE.OnMove(move, ControlsScript.Share1.myInfo).
// - UFE.Reset() (stand-in only) forgets all of the above but the music and sound settings, which
//   SetMusic / SetSoundFX store in PlayerPrefs and a new config reads back, as a new start does;
//   tests call it after Engine.Reset() and PlayerPrefs.DeleteAll().
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UFEConfig
{
	public CharacterInfoEditor.CharacterInfo[] characters = NewRoster(31);
	public CharacterInfoEditor.CharacterInfo player1Character;
	public CharacterInfoEditor.CharacterInfo player2Character;
	public CharacterInfoEditor.CharacterInfo player3Character;
	public StageOptions[] stages = new StageOptions[0];
	public StageOptions selectedStage;
	public StorageMode stageMusicStorage = StorageMode.Referenced;
	public bool lockInputs;
	public bool lockMovements;
	// The engine keeps the music and sound settings in the stored prefs and reads them back at start.
	public bool music = PlayerPrefs.GetInt("Music", 1) == 1;
	public bool soundfx = PlayerPrefs.GetInt("SoundFX", 1) == 1;

	static CharacterInfoEditor.CharacterInfo[] NewRoster(int count)
	{
		CharacterInfoEditor.CharacterInfo[] roster = new CharacterInfoEditor.CharacterInfo[count];
		for (int i = 0; i < count; i++) roster[i] = new CharacterInfoEditor.CharacterInfo();
		return roster;
	}
}

public static class UFE
{
	public static UFEConfig config = new UFEConfig();
	public static GameMode gameMode = GameMode.VersusMode;
	public static UFEScreen currentScreen;
	public static string currentScreenName;
	public static bool isTimerPaused;
	public static bool isCanvasScalerEnabled = true;
	public static InputTouchControllerBridge touchControllerBridge;
	static readonly bool[] cpu = new bool[3];
	static GameObject gameRoot;
	static UFERunner runner;

	// Engine events.
	public static Action<CharacterInfoEditor.CharacterInfo, CharacterInfoEditor.CharacterInfo, StageOptions> OnGameBegin;
	public static Action<CharacterInfoEditor.CharacterInfo, CharacterInfoEditor.CharacterInfo> OnGameEnds;
	public static Action<bool> OnGamePaused;
	public static Action<int> OnRoundBegins;
	public static Action<CharacterInfoEditor.CharacterInfo, CharacterInfoEditor.CharacterInfo> OnRoundEnds;
	public static Action<float, CharacterInfoEditor.CharacterInfo> OnLifePointsChange;
	public static Action<string, CharacterInfoEditor.CharacterInfo> OnNewAlert;
	public static Action<HitBox, MoveInfo, CharacterInfoEditor.CharacterInfo> OnHit;
	public static Action<HitBox, MoveInfo, CharacterInfoEditor.CharacterInfo> OnBlock;
	public static Action<HitBox, MoveInfo, CharacterInfoEditor.CharacterInfo> OnParry;
	public static Action<MoveInfo, CharacterInfoEditor.CharacterInfo> OnMove;
	public static Action<BasicMoveReference, CharacterInfoEditor.CharacterInfo> OnBasicMove;
	public static Action<ButtonPress, CharacterInfoEditor.CharacterInfo> OnButton;
	public static Action<float> OnTimer;
	public static Action OnTimeOver;
	public static Action<InputReferences[], int> OnInput;
	public static Action<MoveInfo, CharacterInfoEditor.CharacterInfo, BodyPartVisibilityChange, HitBox> OnBodyVisibilityChange;
	public static Action<MoveInfo, CharacterInfoEditor.CharacterInfo, MoveParticleEffect> OnParticleEffects;

	/// <summary>stand-in only: back to a fresh engine (new config, no screen, no match, no subscribers).</summary>
	public static void Reset()
	{
		config = new UFEConfig();
		gameMode = GameMode.VersusMode;
		currentScreen = null;
		currentScreenName = null;
		isTimerPaused = false;
		isCanvasScalerEnabled = true;
		touchControllerBridge = null;
		cpu[1] = cpu[2] = false;
		gameRoot = null;
		if (runner != null) UnityEngine.Object.Destroy(runner.gameObject);
		runner = null;
		ControlsScript.Share = ControlsScript.Share1 = null;
		OnGameBegin = null; OnGameEnds = null; OnGamePaused = null; OnRoundBegins = null; OnRoundEnds = null;
		OnLifePointsChange = null; OnNewAlert = null; OnHit = null; OnBlock = null; OnParry = null; OnMove = null;
		OnBasicMove = null; OnButton = null; OnTimer = null; OnTimeOver = null; OnInput = null;
		OnBodyVisibilityChange = null; OnParticleEffects = null;
	}

	/// <summary>The Resources path of a screen's prefab.</summary>
	public static string ScreenPath(string screenName) { return "UFE/" + screenName; }

	public static void SetCPU(int player, bool cpuToggle) { cpu[player] = cpuToggle; }
	public static bool GetCPU(int player) { return cpu[player]; }

	/// <summary>Player 1's pick: a copy of the roster entry, so match edits leave the roster as it is.</summary>
	public static void SetPlayer1(CharacterInfoEditor.CharacterInfo player1) { config.player1Character = Pick(player1); }
	public static void SetPlayer2(CharacterInfoEditor.CharacterInfo player2) { config.player2Character = Pick(player2); }
	static CharacterInfoEditor.CharacterInfo Pick(CharacterInfoEditor.CharacterInfo c) { return (CharacterInfoEditor.CharacterInfo)CloneObject.Clone(c, false); }

	/// <summary>The characters selectable in versus mode, in roster order (same indexes as config.characters).</summary>
	public static CharacterInfoEditor.CharacterInfo[] GetVersusModeSelectableCharacters()
	{
		return (CharacterInfoEditor.CharacterInfo[])config.characters.Clone();
	}

	public static void EnableCanvasScaler() { isCanvasScalerEnabled = true; }
	public static void DisableCanvasScaler() { isCanvasScalerEnabled = false; }
	public static void PauseTimer() { isTimerPaused = true; }

	// Music and sound, on the engine's own audio sources.
	public static void SetMusic(bool on)
	{
		config.music = on;
		PlayerPrefs.SetInt("Music", on ? 1 : 0);
		if (!on) Runner().music.Stop();
		else if (Runner().music.clip != null) Runner().music.Play();
	}
	public static void SetSoundFX(bool on) { config.soundfx = on; PlayerPrefs.SetInt("SoundFX", on ? 1 : 0); }
	public static void PlayMusic(AudioClip music)
	{
		AudioSource source = Runner().music;
		source.clip = music;
		if (config.music && music != null) source.Play();
	}
	public static void PlaySound(AudioClip sound)
	{
		if (config.soundfx && sound != null) Runner().sound.PlayOneShot(sound);
	}
	public static void StopSounds() { Runner().sound.Stop(); }

	/// <summary>Runs the action after the given (real-time) seconds, in the frame loop.</summary>
	public static void DelayLocalAction(Action action, float seconds)
	{
		UFERunner r = Runner();
		r.pending.Add(new KeyValuePair<float, Action>(Time.unscaledTime + seconds, action));
	}

	// Screens.
	public static void StartMainMenuScreen() { StartScreen("MainMenuScreen"); }
	public static void StartOptionsScreen() { StartScreen("OptionsScreen"); }
	public static void StartCharacterSelectionScreen() { StartScreen("CharacterSelectionScreen"); }
	public static void StartVersusModeScreen() { StartScreen("VersusModeScreen"); }
	public static void StartVersusModeAfterBattleScreen() { StartScreen("VersusModeAfterBattleScreen"); }
	public static void StartStoryModeOpeningScreen() { StartScreen("StoryModeOpeningScreen"); }
	public static void StartStoryModeContinueScreen() { StartScreen("StoryModeContinueScreen"); }
	public static void WonStoryModeBattle() { StartScreen("StoryModeCongratulationsScreen"); }

	/// <summary>Versus mode, player 1 human against the CPU, from the character selection.</summary>
	public static void StartPlayerVersusCpu()
	{
		gameMode = GameMode.VersusMode;
		SetCPU(1, false);
		SetCPU(2, true);
		StartCharacterSelectionScreen();
	}

	static void StartScreen(string screenName)
	{
		EndMatch();
		ShowScreen(screenName);
	}

	static void ShowScreen(string screenName)
	{
		Runner();
		if (currentScreen != null)
		{
			currentScreen.OnHide();
			UnityEngine.Object.Destroy(currentScreen.gameObject);
		}
		currentScreen = null;
		currentScreenName = screenName;
		GameObject prefab = Resources.Load<GameObject>(ScreenPath(screenName));
		if (prefab == null)
		{
			Debug.LogWarning("UFE: no screen registered at " + ScreenPath(screenName));
			return;
		}
		GameObject screen = (GameObject)UnityEngine.Object.Instantiate(prefab);
		currentScreen = screen.GetComponent<UFEScreen>();
		if (currentScreen != null) currentScreen.OnShow();
	}

	// Match.
	/// <summary>Starts a match with config.player1Character and player2Character, after fadeTime seconds.</summary>
	public static void StartGame(float fadeTime = 0f)
	{
		if (fadeTime > 0f) DelayLocalAction(BeginMatch, fadeTime);
		else BeginMatch();
	}

	static void BeginMatch()
	{
		if (gameRoot != null) UnityEngine.Object.Destroy(gameRoot);
		gameRoot = new GameObject("Game");
		ControlsScript p1 = SpawnFighter(1, config.player1Character);
		ControlsScript p2 = SpawnFighter(2, config.player2Character);
		p1.opControlsScript = p2;
		p2.opControlsScript = p1;
		ControlsScript.Share1 = p1;
		ControlsScript.Share = p2;
		isTimerPaused = false;
		if (config.selectedStage == null) config.selectedStage = config.stages != null && config.stages.Length > 0 ? config.stages[0] : new StageOptions();
		if (currentScreen == null || currentScreenName != "BattleGUI") ShowScreen("BattleGUI");
		if (touchControllerBridge == null) touchControllerBridge = UnityEngine.Object.FindObjectOfType<InputTouchControllerBridge>();
		if (touchControllerBridge != null)
		{
			touchControllerBridge.Init();
			touchControllerBridge.ShowBattleControls(true, false);
		}
		if (OnGameBegin != null) OnGameBegin(p1.myInfo, p2.myInfo, config.selectedStage);
		if (OnRoundBegins != null) OnRoundBegins(1);
	}

	static ControlsScript SpawnFighter(int playerNum, CharacterInfoEditor.CharacterInfo info)
	{
		GameObject player = new GameObject("Player" + playerNum);
		player.transform.SetParent(gameRoot.transform);
		player.transform.position = new Vector3(playerNum == 1 ? -4f : 4f, 0f, 0f);
		ControlsScript fighter = player.AddComponent<ControlsScript>();
		fighter.playerNum = playerNum;
		fighter.mirror = playerNum == 1 ? -1 : 1;
		fighter.myInfo = info;
		if (info != null)
		{
			info.playerNum = playerNum;
			info.currentLifePoints = info.lifePoints;
		}
		fighter.character = info != null && info.characterPrefab != null
			? (GameObject)UnityEngine.Object.Instantiate(info.characterPrefab)
			: new GameObject("Character");
		fighter.character.transform.SetParent(player.transform);
		fighter.character.transform.localPosition = Vector3.zero;
		return fighter;
	}

	/// <summary>Ends the match with this result: OnGameEnds(winner, loser).</summary>
	internal static void EndGame(ControlsScript winner, ControlsScript loser)
	{
		if (winner == null || loser == null) return;
		loser.isDead = true;
		if (OnGameEnds != null) OnGameEnds(winner.myInfo, loser.myInfo);
	}

	static void EndMatch()
	{
		if (gameRoot != null) UnityEngine.Object.Destroy(gameRoot);
		gameRoot = null;
		if (touchControllerBridge != null) touchControllerBridge.ShowBattleControls(false, false);
	}

	static UFERunner Runner()
	{
		if (runner == null)
		{
			GameObject go = new GameObject("UFE");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<UFERunner>();
			runner.music = go.AddComponent<AudioSource>();
			runner.sound = go.AddComponent<AudioSource>();
		}
		return runner;
	}

	/// <summary>The engine's own object: runs delayed actions and the current screen's DoFixedUpdate each frame.</summary>
	internal class UFERunner : MonoBehaviour
	{
		public AudioSource music, sound;
		internal readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();

		void Update()
		{
			for (int i = 0; i < pending.Count; i++)
			{
				if (pending[i].Key > Time.unscaledTime) continue;
				Action action = pending[i].Value;
				pending.RemoveAt(i--);
				action();
			}
			if (currentScreen != null) currentScreen.DoFixedUpdate();
		}
	}
}
