using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sound setting, rating flag, the home button's scene reload and the team names left over from
/// the soccer template.
/// </summary>
public static class ControllerScript
{
	public static string team1;
	/// <summary>Index of the drawn opponent team in getArrayOfTeams().</summary>
	public static int team2;
	public static bool isTorunament;

	static string[] arrayOfTeams = { "Brazil", "Germany", "Italy", "Argentina", "France", "Spain", "England", "Netherlands", "Uruguay", "Portugal" };

	public static bool isSoundOn()
	{
		return PlayerPrefs.GetInt("SoundOn", 1) == 1;
	}

	public static void toggleSoundOnOff(bool on)
	{
		PlayerPrefs.SetInt("SoundOn", on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool hasUserRatedApp()
	{
		return PlayerPrefs.GetInt("UserRatedApp", 0) == 1;
	}

	/// <summary>Reloads the boot scene, which brings the player back to the main menu.</summary>
	public static void LoadMainMenuScene()
	{
		SceneManager.LoadScene(0);
	}

	public static string[] getArrayOfTeams()
	{
		return arrayOfTeams;
	}
}
