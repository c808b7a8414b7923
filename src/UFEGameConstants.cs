using UnityEngine;

/// <summary>
/// Knockout progress, persisted: the 0-based number of the next knockout match, which is also the
/// knockout opponent's index.
/// </summary>
public static class UFEGameConstants
{
	public static int getKnockoutMatchNumber()
	{
		return PlayerPrefs.GetInt("KnockoutMatchNumber", 0);
	}

	public static void setKnockoutMatchNumber(int number)
	{
		PlayerPrefs.SetInt("KnockoutMatchNumber", number);
		PlayerPrefs.Save();
	}
}
