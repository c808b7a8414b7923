// Stands in for Unity's engine API: UnityEngine.Analytics (a service, not rebuilt): CustomEvent
// logs the event and remembers it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

	public static class Analytics
	{
		/// <summary>Stand-in only: every CustomEvent sent, in order.</summary>
		public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string name, IDictionary<string, object> data)>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add((customEventName, eventData));
			string data = "";
			if (eventData != null) foreach (KeyValuePair<string, object> e in eventData) data += " " + e.Key + "=" + e.Value;
			Debug.Log("[Analytics] " + customEventName + data);
			return AnalyticsResult.Ok;
		}
	}
}
