using UnityEngine;

/// <summary>
/// Script of Menus/LevelsMenu: the map levels up to GameConstants.getUnlockedItems() can be played.
/// </summary>
public class LevelsMenuListener : MonoBehaviour
{
	/// <summary>The latest levels menu; the result screen reads the level picked there.</summary>
	public static LevelsMenuListener Share;
	public int CurrentbuttonClicked;
	public GameObject unlockLevelBtn;

	void Awake()
	{
		Share = this;
	}

	/// <summary>A level button: an unlocked level becomes the map level and the combo loadout opens.</summary>
	public void LevelButtonClicked(int level)
	{
		if (level <= GameConstants.getUnlockedItems())
		{
			CurrentbuttonClicked = level;
			GameConstants.MapLevelNo = level;
			Instantiate(Resources.Load("Menus/ComboSelectionMenu"));
			Destroy(transform.root.gameObject);
		}
	}

	/// <summary>Opens every map level (30, the rows of GameConstants.OpponentsPairs).</summary>
	public void UnlockAllLevels()
	{
		GameConstants.setUnlockedItems(30);
	}

	/// <summary>The unlock-all-levels button: buys the levels; the store opens them.</summary>
	public void UnlockAllLevelsButton()
	{
		IAPGameConstants.IAP_Unlevels();
	}
}
