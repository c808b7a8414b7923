// The start: does the engine's part (the boot scene, the Resources it loads, the frames) and
// prints what the player would see once the game is up.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main()
	{
		// The stored prefs live beside the program, so a second run reads back what the first stored.
		Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
		Boot.RegisterAssets();
		Boot.BuildScene();
		Engine.Run(3f);

		HeaderMenuListener header = HeaderMenuListener.Share;
		MainMenuListener menu = MainMenuListener.Share;
		Console.WriteLine((PlayerPrefs.GetInt("RateUs") == 1 ? "Returning player" : "First start") + ": header \"" + header.playerName.text
			+ "\", coins " + header.coinsLabel.text + "; main menu " + (menu != null ? "open" : "closed")
			+ (menu != null && menu.TutorialImage.activeSelf ? ", tutorial shown" : "")
			+ (GameObject.Find("5StarRatingDialog(Clone)") != null ? ", rating dialog shown" : "")
			+ "; sound " + (BackgroundMusicController.instance.GetComponent<AudioSource>().isPlaying ? "on" : "off"));
		// The player then confirms name and fighter on the fighter select: its OK button stores the
		// name that marks a returning player (only the name field it reads is built).
		if (GameConstants.getTempPlayerName() == string.Empty)
		{
			GameObject select = new GameObject("PlayerSelectionMenu");
			select.SetActive(false);
			UserProfileData profile = select.AddComponent<UserProfileData>();
			profile.nameLabel = select.AddComponent<UnityEngine.UI.Text>();
			profile.nameLabel.text = GameConstants.getPlayerName();
			profile.okBtnClicked();
		}
		PlayerPrefs.Save();
		return Engine.Errors.Count == 0 ? 0 : 1;
	}
}
