using UnityEngine;
using System.Collections;

/// <summary>
/// The game's store: persisted values (PlayerPrefs) behind get/set calls, and the session state
/// shared between menus and the fight as static fields. Fighter ids are n + 16 for fighter n = 1..14:
/// 17..23 are main fighters, 24..30 partners.
/// </summary>
public static class GameConstants
{
	public enum GameMode { MAP }

	// ---------- Game data ----------
	/// <summary>Fighter n costs itemPrice[n - 1]; fighter 1 and the default partner (8) are free.</summary>
	public static int[] itemPrice = { 0, 500, 800, 1200, 1600, 2000, 2500, 0, 500, 800, 1200, 1600, 2000, 2500 };
	/// <summary>Indexed by the 1-based combo number (entry 0 is unused); its length sets the combo count.</summary>
	public static int[] comboPrice = { 0, 0, 50, 50, 100, 100, 150, 150, 200, 200, 250 };
	/// <summary>Enemy (1..7) and enemy partner (8..14) per map level: row n - 1 for level n, row 30 for levels 1 and 2.</summary>
	public static int[,] OpponentsPairs = {
		{1, 8}, {2, 9}, {3, 10}, {4, 11}, {5, 12}, {6, 13}, {7, 14}, {2, 10}, {3, 11}, {4, 12},
		{5, 13}, {6, 14}, {7, 8}, {1, 9}, {3, 12}, {4, 13}, {5, 14}, {6, 8}, {7, 9}, {1, 10},
		{2, 11}, {4, 14}, {5, 8}, {6, 9}, {7, 10}, {1, 11}, {2, 12}, {3, 13}, {5, 9}, {6, 10},
		{2, 9} };
	/// <summary>Infinite mode pairs; row 7 (fighters 15 and 16) stands in when a pair clashes with the player's team.</summary>
	public static int[,] InfinitePairs = { {1, 8}, {2, 9}, {3, 10}, {4, 11}, {5, 12}, {6, 13}, {7, 14}, {15, 16} };

	/// <summary>Enemy (slot 0) or partner (slot 1) of the infinite pair at enemyIndexUpdate; row 7's when he is the player's fighter or partner.</summary>
	public static int InfiniteEnemy(int slot)
	{
		int enemy = InfinitePairs[enemyIndexUpdate, slot];
		return enemy == getCurrentPlayer() - 16 || enemy == getCurrentPlayer2() - 16 ? InfinitePairs[7, slot] : enemy;
	}

	// ---------- Session state ----------
	public static GameMode mode = GameMode.MAP;
	/// <summary>1 level mode, 2 daily challenge, 3 infinite, 4 knockout.</summary>
	public static int modeId = 1;
	/// <summary>The map level being played; set by the levels menu.</summary>
	public static int MapLevelNo = 1;
	public static int Player1index;
	public static int enemyIndexUpdate;
	public static int EnemyPartnerIndex;
	public static int Totalwins;
	public static bool PlayFirstTime;
	public static bool isfirstTime = true;
	public static bool tutorialOn;
	public static bool CharacterUnlockButton;
	public static bool DoubleCoinsButton;
	public static bool PinUpButtonClick;
	public static bool PinUpCheck;
	public static bool isPinUp;
	public static int MeterCounter;
	public static bool isEveryPlayVideoSupported;
	public static int comboSeqNo = 1;
	public static int playerLife;
	public static float playerStamina;
	public static float PlayerStamina;
	public static int TotalMatches;
	public static int MatchesWon;
	public static int MatchesLost;
	public static int MaximumInfiniteLevelsPlayed;

	// Fight state, kept across the restart that a tag swap makes.
	public static GameObject TagButton;
	public static bool TagFull;
	public static bool TagOp;
	public static MoveInfo TagMove;
	public static bool Tag;
	public static int TagCounter;
	public static int TagCounterOp;
	public static bool tagOpSide;
	public static bool NewTagSwitch;
	public static string PlayerInAction;
	public static float lifePointsP1, lifePointsP2, lifePointsOp, lifePointsOp2, lifePointsE1, lifePointsE2;
	public static float GaugePoints;
	public static GameObject CFButtons;
	public static GameObject cageRefrence;

	// Left over from the soccer template.
	public static string mySelectedTeam;
	public static ArrayList wcPlayingTeams = new ArrayList();
	public static ArrayList wcKOTeams = new ArrayList();
	public static ArrayList wcSFTeams = new ArrayList();
	public static ArrayList wcFinalTeams = new ArrayList();

	static void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	// ---------- Player ----------
	public static string getPlayerName()
	{
		return PlayerPrefs.GetString("playerName", "You");
	}

	/// <summary>Empty until a name was confirmed once, which tells a first run from a returning player.</summary>
	public static string getTempPlayerName()
	{
		return PlayerPrefs.GetString("tempPlayerName", string.Empty);
	}

	public static int getCurrentPlayer()
	{
		return PlayerPrefs.GetInt("currentPlayer", 17);
	}

	public static void saveCurrentPlayer(int id)
	{
		SaveInt("currentPlayer", id);
	}

	public static int getCurrentPlayer2()
	{
		return PlayerPrefs.GetInt("currentPlayer2", 24);
	}

	public static void saveCurrentPlayer2(int id)
	{
		SaveInt("currentPlayer2", id);
	}

	// ---------- Unlocks: one store, keys "Player<id>", "Combo<n>", "tag" ----------
	public static bool isItemUnlocked(string key)
	{
		// The first fighter and the default partner are unlocked from the start.
		int unlockedAtStart = (key == "Player17" || key == "Player24") ? 1 : 0;
		return PlayerPrefs.GetInt(key, unlockedAtStart) == 1;
	}

	public static void unlockItem(string key)
	{
		SaveInt(key, 1);
	}

	public static bool isComboUnlocked(string key)
	{
		return isItemUnlocked(key);
	}

	public static void unlockCombo(string key)
	{
		unlockItem(key);
	}

	/// <summary>Stores the fighters that are free from the start.</summary>
	public static void unlockLimitedItems()
	{
		unlockItem("Player17");
		unlockItem("Player24");
	}

	public static void UnlockAllCharacters()
	{
		for (int id = 17; id <= 30; id++)
		{
			unlockItem("Player" + id);
		}
	}

	public static void UnlockAllCombos()
	{
		for (int n = 1; n < comboPrice.Length; n++)
		{
			unlockItem("Combo" + n);
		}
	}

	public static int AllCombosUnlocked()
	{
		return PlayerPrefs.GetInt("AllCombosUnlocked", 0);
	}

	public static void SetAllCombosUnlocked()
	{
		SaveInt("AllCombosUnlocked", 1);
	}

	/// <summary>True when "ComboSet<n>" names a combo placed in one of the three slots.</summary>
	public static bool isComboInSet(string key)
	{
		for (int slot = 0; slot < 3; slot++)
		{
			if (getunlockComboSelect(slot) != 0 && key == "ComboSet" + getunlockComboSelect(slot))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The 1-based combo in slot 0..2, 0 when empty.</summary>
	public static int getunlockComboSelect(int slot)
	{
		return PlayerPrefs.GetInt("ComboSelect" + slot, 0);
	}

	public static void unlockComboSelect(int slot, int combo)
	{
		SaveInt("ComboSelect" + slot, combo);
	}

	// ---------- Coins ----------
	public static int getCoins()
	{
		return PlayerPrefs.GetInt("coins", 500);
	}

	/// <summary>Sets the total; callers pass getCoins() plus or minus the change.</summary>
	public static void updateCoins(int total)
	{
		SaveInt("coins", total);
	}

	// ---------- Stats per fighter id (full bars: health 1750, stamina 70) ----------
	public static int getHealth(int id)
	{
		return PlayerPrefs.GetInt("Health" + id, 1000);
	}

	public static void setHealth(int id, int health)
	{
		SaveInt("Health" + id, health);
	}

	public static int getHealthPartner(int id)
	{
		return getHealth(id);
	}

	public static void setHealthPartner(int id, int health)
	{
		setHealth(id, health);
	}

	public static float getStamina(int id)
	{
		return PlayerPrefs.GetFloat("Stamina" + id, 30f);
	}

	public static void setStamina(int id, float stamina)
	{
		PlayerPrefs.SetFloat("Stamina" + id, stamina);
		PlayerPrefs.Save();
	}

	public static float getStaminaPartner(int id)
	{
		return getStamina(id);
	}

	public static void setStaminaPartner(int id, float stamina)
	{
		setStamina(id, stamina);
	}

	// ---------- Match stats ----------
	public static int getTotalMatches()
	{
		return PlayerPrefs.GetInt("TotalMatches", 0);
	}

	public static void setTotalMatches(int count)
	{
		SaveInt("TotalMatches", count);
	}

	public static int getMatchesWon()
	{
		return PlayerPrefs.GetInt("MatchesWon", 0);
	}

	public static void setMatchesWon(int count)
	{
		SaveInt("MatchesWon", count);
	}

	public static int getMatchesLost()
	{
		return PlayerPrefs.GetInt("MatchesLost", 0);
	}

	public static void setMatchesLost(int count)
	{
		SaveInt("MatchesLost", count);
	}

	// ---------- Progress ----------
	/// <summary>The highest unlocked map level, from 1.</summary>
	public static int getUnlockedItems()
	{
		return PlayerPrefs.GetInt("UnlockedItems", 1);
	}

	public static void setUnlockedItems(int level)
	{
		SaveInt("UnlockedItems", level);
	}

	public static void SetStarsCount(int level, int stars)
	{
		SaveInt("Stars" + level, stars);
	}

	/// <summary>1 once all modes are unlocked.</summary>
	public static int GetUnlockMode()
	{
		return PlayerPrefs.GetInt("UnlockMode", 0);
	}

	public static void SetUnlockMode(int unlocked)
	{
		SaveInt("UnlockMode", unlocked);
	}

	public static int getMaximumInfinteLevelPlayed()
	{
		return PlayerPrefs.GetInt("MaximumInfiniteLevelPlayed", 0);
	}

	public static void saveMaximumInfinteLevelPlayed(int level)
	{
		SaveInt("MaximumInfiniteLevelPlayed", level);
	}

	/// <summary>Rewarded ads watched towards a fighter, key "TotalAdds<n>"; two unlock him.</summary>
	public static int getAddNumber(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	// ---------- Daily challenge ----------
	public static int getDailyCounter()
	{
		return PlayerPrefs.GetInt("DailyCounter", 0);
	}

	public static void setDailyCounter(int counter)
	{
		SaveInt("DailyCounter", counter);
	}

	public static int getDailyEnemy()
	{
		return PlayerPrefs.GetInt("DailyEnemy", 1);
	}

	public static void setDailyEnemy(int enemy)
	{
		SaveInt("DailyEnemy", enemy);
	}

	public static int getDailyEnemyPartner()
	{
		return PlayerPrefs.GetInt("DailyEnemyPartner", 8);
	}

	public static void setDailyEnemyPartner(int enemy)
	{
		SaveInt("DailyEnemyPartner", enemy);
	}

	public static int getDailyChallengePlayed()
	{
		return PlayerPrefs.GetInt("DailyChallengePlayed", 0);
	}

	public static void setDailyChallengePlayed(int count)
	{
		SaveInt("DailyChallengePlayed", count);
	}

	// ---------- Screens ----------
	public static void SetButtonNum(int number)
	{
		SaveInt("ButtonNum", number);
	}

	public static int GetButtonNum()
	{
		return PlayerPrefs.GetInt("ButtonNum", 0);
	}

	/// <summary>True while the upgrade menus are reached from the versus menu.</summary>
	public static void SetVersus(bool versus)
	{
		SaveInt("Versus", versus ? 1 : 0);
	}

	public static bool GetVersus()
	{
		return PlayerPrefs.GetInt("Versus", 0) == 1;
	}

	public static void loadMySelectedTeam()
	{
		mySelectedTeam = PlayerPrefs.GetString("mySelectedTeam", ControllerScript.getArrayOfTeams()[0]);
	}
}
