/*
 * Stores achievement progress in PlayerPrefs. Each achievement is a flag kept under its enum name
 * and set to 1 on unlock, stored next to a player level and a count of unlocked achievements.
 * UnlockAchievement ties these together: it reads both counters, saves each one higher with an
 * analytics event, and then sets the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour {

	/// <summary>
	/// Each member's ToString() is the PlayerPrefs key for its flag, so renaming a member loses
	/// that achievement's saved state.
	/// </summary>
	public enum AchievementNames{

		UNLOCKKNOCKOUT,
		UNLOCKTOURNAMENT,
		DRAWAMATCH,
		MAKE7GOALS,
		MAKE10GOALS,
		WIN10MATCHES,
		WIN5CONTINOUSMATHCES,
		WINKNOCKOUT,
		WINTOURNAMENT,
		EARN1000COINS




	}


	/// <summary>
	/// Achievements to be displayed on screen when user unlcok them
	/// </summary>
	public static bool unLockKnockout = true;
	public static bool unLockTournament = false;
	public static bool drawAMatch = true;
	public static bool make7Goals = true;
	public static bool make10Goals = false;
	public static int win10Matches = 0;
	public static int win5ContinousMatches = 0;
	public static bool winKnockout = false;
	public static bool winTournament = false;
	public static int earn1000Coins = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Only a stored 1 counts as unlocked; a missing key reads as 0.
	/// </summary>
	public static bool IsAchievementUnlock(AchievementNames achievementName)
	{
		if(PlayerPrefs.GetInt(achievementName.ToString(), 0) == 1)
			return true;
		else
			return false;

	}

	/// <summary>
	/// Nothing here checks whether the flag is already set, so a second call for the same name
	/// raises the level and the count again. From nothing saved, the first unlock takes the level
	/// from its default of 1 to 2 and the count from 0 to 1.
	/// </summary>
	public static void UnlockAchievement(AchievementNames achievementName)
	{
		int currentPlayerLevel = getPlayerLevel ();
		int totalNumberOfAchivementsUnlocked = getTotalNumberOfAchievementsUnlocked ();

		SavePlayerLevel (currentPlayerLevel + 1);
		SaveNumberOfAchivementsUnlocked (totalNumberOfAchivementsUnlocked + 1);
		GameAnalyticsManager.SendCustomEvent ("achievementsUnlock:" + achievementName.ToString ());

		PlayerPrefs.SetInt (achievementName.ToString(), 1);
		PlayerPrefs.Save ();

		Debug.Log ("UNLOCK ACHIEVEMENT  " + achievementName.ToString ());
	}


	// save player level // analytics
	public static void SavePlayerLevel(int playerLevel)
	{
		GameAnalyticsManager.SendCustomEvent ("playerlevel:" + playerLevel.ToString());

		PlayerPrefs.SetInt ("playerLevel", playerLevel);
		PlayerPrefs.Save ();
		
	}

	// get player level // display, if needed
	public static int getPlayerLevel()
	{

		return PlayerPrefs.GetInt ("playerLevel", 1);
	}


	// get number of unlocked achievements // display, if needed
	public static int getTotalNumberOfAchievementsUnlocked()
	{

		return PlayerPrefs.GetInt ("NumberOfUnlockedAchievements", 0);
	}

	public static void SaveNumberOfAchivementsUnlocked (int acheivements)
	{

		GameAnalyticsManager.SendCustomEvent ("Number of acheivements unlocked : " + acheivements);

		PlayerPrefs.SetInt ("NumberOfUnlockedAchievements", acheivements);
		PlayerPrefs.Save ();

	}
}
