// Stands in for Unity's engine API: UnityEngine.Monetization (the ads service, not rebuilt).
// No placement is ready unless a test's MonetizationStandIn.MakeReady(placementId, result) makes
// it ready; showing it uses the readiness up and reports that result to the game's callback on the
// next frame (the player watches the ad in between).
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
	public enum ShowResult { Failed, Skipped, Finished }
	public delegate void ShowAdFinishCallback(ShowResult finishState);

	public class PlacementContent
	{
		internal string placementId;
	}

	public class ShowAdPlacementContent : PlacementContent
	{
		public void Show() { Show(null); }
		public void Show(ShowAdFinishCallback finishCallback)
		{
			ShowResult result;
			if (!MonetizationStandIn.ready.TryGetValue(placementId, out result)) return;
			MonetizationStandIn.ready.Remove(placementId);
			Debug.Log("[Ads] " + placementId + " shown: " + result);
			MonetizationStandIn.Shown.Add(placementId);
			// The player watches the ad over the game: its result comes back on the next frame, not inside Show.
			if (finishCallback != null) new GameObject("[Ad]").AddComponent<AdView>().finish = () => finishCallback(result);
		}
	}

	/// <summary>The ad on screen: reports its result on the next frame and goes.</summary>
	class AdView : MonoBehaviour
	{
		internal System.Action finish;
		void Update() { Destroy(gameObject); finish(); }
	}

	public static class Monetization
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; internal set; }
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
		public static bool IsReady(string placementId) { return placementId != null && MonetizationStandIn.ready.ContainsKey(placementId); }
		public static PlacementContent GetPlacementContent(string placementId)
		{
			return IsReady(placementId) ? new ShowAdPlacementContent { placementId = placementId } : null;
		}
	}

	/// <summary>Stand-in only.</summary>
	public static class MonetizationStandIn
	{
		internal static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();
		/// <summary>The placements shown, in order.</summary>
		public static readonly List<string> Shown = new List<string>();
		/// <summary>The next show of this placement reports result.</summary>
		public static void MakeReady(string placementId, ShowResult result) { ready[placementId] = result; }
		internal static void Reset() { ready.Clear(); Shown.Clear(); Monetization.isInitialized = false; }
	}
}
