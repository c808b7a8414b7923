/*
 * Reports player actions to Unity Analytics: each public method sends one CustomEvent with its
 * parameters in a new dictionary, and rateus and moregames send an empty one.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's analytics events; each call is one Analytics.CustomEvent.
/// </summary>
public class AnalyticsManager : GenericSingletonClass<AnalyticsManager>
{
	public enum rewardedstate { FREE_COINS, POWER_INCREASE, HEALTH_INCREASE }
	public enum levelState { LEVEL_STARTED, LEVEL_ENDED, HIGH_LEVEL_ENDED }

	public void rateus()
	{
		Analytics.CustomEvent("RateUs", new Dictionary<string, object>());
	}

	public void moregames()
	{
		Analytics.CustomEvent("MoreGames", new Dictionary<string, object>());
	}

	/// <summary>A rewarded view asked for; level and character are -1 when none applies.</summary>
	public void rewarded_watch(rewardedstate state, int level, int character)
	{
		// The state is sent as its name string, so FREE_COINS arrives as "FREE_COINS"; level and
		// character are sent as ints, with -1 passed through unchanged.
		Analytics.CustomEvent("RewardedWatch", new Dictionary<string, object> { { "state", state.ToString() }, { "level", level }, { "character", character } });
	}

	public void adsServed(string network)
	{
		Analytics.CustomEvent("AdsServed", new Dictionary<string, object> { { "network", network } });
	}

	public void LevelStatus(levelState state, int level)
	{
		// The event is named after the enum member, so LevelStatus(levelState.LEVEL_ENDED, 5)
		// sends event "LEVEL_ENDED" with level 5.
		Analytics.CustomEvent(state.ToString(), new Dictionary<string, object> { { "level", level } });
	}

	public void characterDeath(int level, int character)
	{
		Analytics.CustomEvent("CharacterDeath", new Dictionary<string, object> { { "level", level }, { "character", character } });
	}

	public void characterUnlock(int character)
	{
		Analytics.CustomEvent("CharacterUnlock", new Dictionary<string, object> { { "character", character } });
	}
}
