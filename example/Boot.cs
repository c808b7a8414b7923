// The engine's part of the start: what the boot scene and the Resources folder would hold, built
// in code (blank art, the objects and fields the boot path's scripts use). Host code, not game code.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Boot
{
	/// <summary>The prefabs and blank art that the boot path and the main menu load, and UFE's roster.</summary>
	public static void RegisterAssets()
	{
		// Players/<n>: fighter n's model, named by its number as the game reads it (ids 17..30 show
		// Players/1..14; opponent ids 0..16 their own number).
		for (int n = 0; n <= 16; n++)
		{
			string name = n.ToString();
			Resources.Register("Players/" + n, () => Child(null, name, typeof(Animator)));
			Resources.Register("CharacterAvatar/" + n, new Sprite { name = "Avatar" + n });
		}
		Resources.Register("Players/Karatte", new RuntimeAnimatorController { name = "Karatte" });
		Resources.Register("MC_Controller", new RuntimeAnimatorController { name = "MC_Controller" });
		Resources.Register("MC_ControllerNew", new RuntimeAnimatorController { name = "MC_ControllerNew" });

		CharacterInfoEditor.CharacterInfo[] roster = UFE.config.characters;
		for (int id = 0; id < roster.Length; id++)
		{
			int art = id > 16 ? id - 16 : id;
			roster[id].characterName = "Fighter " + art;
			// The player's own fighters (17..30) are marked "me", as the battle and result screens test.
			roster[id].characterDescription = id > 16 ? "me" : "";
			roster[id].characterPrefab = Resources.Load<GameObject>("Players/" + art);
			roster[id].moves[0].basicMoves.idle.clip1 = new AnimationClip { name = "Idle" };
			roster[id].animationType = CharacterInfoEditor.AnimationType.Mecanim;
			roster[id].lifePoints = 1750;
			roster[id].maxGaugePoints = 70f;
		}

		Resources.Register("Prefabs/UFE Bridge", () =>
		{
			GameObject bridge = new GameObject("UFE Bridge");
			// Its selectable fighters are UFE's roster itself, filled in when it wakes, not a copy made at boot.
			bridge.AddComponent<CharacterSelectionScreen>();
			bridge.AddComponent<StageSelectionScreen>();
			return bridge;
		});
		Resources.Register("Menus/MainMenu", MainMenu);
		Resources.Register("SubMenus/5StarRatingDialog", () => new GameObject("5StarRatingDialog"));
		// The engine's main-menu screen, and what infinite battle opens between and after its fights.
		Resources.Register("UFE/MainMenuScreen", () => new GameObject("MainMenuScreen", typeof(DefaultMainMenuScreen)));
		Resources.Register("SubMenus/MiniWarmUpMenu", WarmUp);
		Resources.Register("SubMenus/InfiniteEndDialog", EndDialog);
	}

	/// <summary>The warm-up: the spots the next enemy and partner walk in on, the resume button of its ad pause.</summary>
	static GameObject WarmUp()
	{
		MiniWarmUpMenuListener w = new GameObject("MiniWarmUpMenu").AddComponent<MiniWarmUpMenuListener>();
		w.PlayerPosition = Child(w.gameObject, "PlayerPosition");
		w.PartnerPosition = Child(w.gameObject, "PartnerPosition");
		w.ResumeButton = Child(w.gameObject, "ResumeButton", typeof(Button));
		return w.gameObject;
	}

	/// <summary>The end dialog: the run's wins and coins.</summary>
	static GameObject EndDialog()
	{
		InfiniteEndDialog d = new GameObject("InfiniteEndDialog").AddComponent<InfiniteEndDialog>();
		d.victories = Child(d.gameObject, "Wins", typeof(Text));
		d.coins = Child(d.gameObject, "Coins", typeof(Text));
		return d.gameObject;
	}

	static GameObject MainMenu()
	{
		GameObject root = new GameObject("MainMenu");
		MainMenuListener menu = root.AddComponent<MainMenuListener>();
		menu.PlayerPostion = Child(root, "PlayerPosition");
		menu.menuCanvas = Child(root, "MenuCanvas", typeof(Canvas));
		menu.settingsCanvas = Child(root, "SettingsCanvas", typeof(Canvas));
		menu.settingsCanvas.SetActive(false);
		menu.DisableAdButton = Child(menu.menuCanvas, "NoAdsButton", typeof(Button));
		menu.PlayButton = Child(menu.menuCanvas, "PlayButton", typeof(Button), typeof(Animator));
		menu.PlayButton.GetComponent<Animator>().enabled = false;
		// The tutorial overlay and its arrow are off until a first play turns them on.
		menu.TutorialImage = Child(menu.menuCanvas, "TutorialImage", typeof(Image));
		menu.TutorialImage.SetActive(false);
		menu.arrow = Child(menu.menuCanvas, "Arrow", typeof(Image));
		menu.arrow.SetActive(false);
		GameObject toggle = Child(menu.settingsCanvas, "MusicToggle", typeof(Toggle));
		Child(toggle, "Background", typeof(Image));
		Child(toggle, "Checkmark", typeof(Image));
		menu.musicToggle = toggle.GetComponent<Toggle>();
		return root;
	}

	/// <summary>Builds the boot scene now and registers it as scene 0, which the home button reloads.</summary>
	public static void BuildScene()
	{
		SceneManager.RegisterScene("Boot", Scene);
		Scene();
	}

	static void Scene()
	{
		// The main camera carries UFEBridgeScript (the script moves its own transform back to the
		// camera's spot); it is made active last, so Awake finds everything it touches.
		GameObject camera = new GameObject("Main Camera");
		camera.SetActive(false);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 8f, -32f);
		camera.AddComponent<Camera>();

		// The header is the bridge's own child, so it lives as long as the bridge (DontDestroyOnLoad).
		GameObject header = Child(camera, "Header", typeof(Canvas));
		header.tag = "Header";
		HeaderMenuListener h = header.AddComponent<HeaderMenuListener>();
		h.coinsLabel = Child(header, "Coins", typeof(Text)).GetComponent<Text>();
		h.playerName = Child(header, "PlayerName", typeof(Text)).GetComponent<Text>();
		h.PlayerAvatar = Child(header, "Avatar", typeof(Image)).GetComponent<Image>();
		h.mainInputField = Child(header, "NameField", typeof(InputField)).GetComponent<InputField>();
		h.destinationCoins = Child(header, "CoinsIcon", typeof(Image));
		h.OriginCoin = Child(header, "Coin", typeof(Image));
		h.OriginCoin2 = Child(header, "Coin2", typeof(Image));
		// The ring: shown by the entrance scenes, hidden by the menus.
		h.Stage = Child(null, "Stage");
		h.StageDisabledObjects = Child(h.Stage, "Crowd");
		h.ringsRigged = new[] { Child(h.Stage, "Ring1"), Child(h.Stage, "Ring2"), Child(h.Stage, "Ring3") };
		// The ring's ground sound, which the mode menu mutes while sound is off.
		Child(h.Stage, "GroundPos", typeof(AudioSource)).tag = "GroundPos";

		GameObject music = Child(null, "BackgroundMusicController", typeof(AudioSource));
		BackgroundMusicController bm = music.AddComponent<BackgroundMusicController>();
		bm.BMSound = new AudioClip { name = "MenuMusic" };
		bm.CrowedSound = new AudioClip { name = "Crowd" };
		bm.cutSceneMusic1 = new AudioClip { name = "CutScene1" };
		bm.cutSceneMusic2 = new AudioClip { name = "CutScene2" };

		GameObject ui = Child(null, "UI", typeof(UnityAdListener), typeof(AdController));
		ui.tag = "UI";
		Child(null, "Purchaser", typeof(Purchaser));

		camera.AddComponent<UFEBridgeScript>().HeaderMenu = header;
		camera.SetActive(true);
	}

	/// <summary>A new object with these components, under parent (a root when null).</summary>
	static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}
}
