// Stands in for Unity's engine API: UnityEngine.Advertisements (the ads service, not rebuilt):
// the banner, which only remembers whether it is shown.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static class Banner
		{
			public static void Load(string placementId) { }
			public static void Show(string placementId) { AdvertisementStandIn.Banner = placementId; }
			public static void Hide() { AdvertisementStandIn.Banner = null; }
		}
	}

	/// <summary>Stand-in only.</summary>
	public static class AdvertisementStandIn
	{
		/// <summary>The placement of the banner showing, or null.</summary>
		public static string Banner { get; internal set; }
		internal static void Reset() { Banner = null; }
	}
}
