// Stands in for Unity's engine API: UnityEngine.Advertisements (the ads service, not rebuilt).
// No placement is ready unless a test's AdvertisementStandIn.MakeReady(placementId, result) makes it
// ready; Show reports that result to the ShowOptions callback and uses the readiness up. Banners
// only remember whether they are shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public enum BannerPosition { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, CENTER }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; internal set; }
		public static void Initialize(string gameId) { isInitialized = true; }
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
		public static bool IsReady() { return IsReady("video"); }
		public static bool IsReady(string placementId) { return placementId != null && AdvertisementStandIn.ready.ContainsKey(placementId); }
		public static void Show() { Show("video", null); }
		public static void Show(string placementId) { Show(placementId, null); }
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result;
			if (placementId == null || !AdvertisementStandIn.ready.TryGetValue(placementId, out result)) result = ShowResult.Failed;
			else
			{
				AdvertisementStandIn.ready.Remove(placementId);
				AdvertisementStandIn.Shown.Add(placementId);
			}
			Debug.Log("[Ads] " + placementId + " shown: " + result);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
		}

		public static class Banner
		{
			public static bool isLoaded { get; internal set; }
			public static void Load() { isLoaded = true; }
			public static void Load(string placementId) { isLoaded = true; }
			public static void SetPosition(BannerPosition position) { }
			public static void Show() { AdvertisementStandIn.BannerShown = true; }
			public static void Show(string placementId) { AdvertisementStandIn.BannerShown = true; }
			public static void Hide() { AdvertisementStandIn.BannerShown = false; }
			public static void Hide(bool destroy) { AdvertisementStandIn.BannerShown = false; }
		}
	}

	/// <summary>Stand-in only.</summary>
	public static class AdvertisementStandIn
	{
		internal static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();
		/// <summary>The placements shown, in order.</summary>
		public static readonly List<string> Shown = new List<string>();
		/// <summary>Whether a banner is showing.</summary>
		public static bool BannerShown { get; internal set; }
		/// <summary>The next show of this placement reports result.</summary>
		public static void MakeReady(string placementId, ShowResult result) { ready[placementId] = result; }
		internal static void Reset()
		{
			ready.Clear(); Shown.Clear(); BannerShown = false;
			Advertisement.isInitialized = false; Advertisement.Banner.isLoaded = false;
		}
	}
}
