// Stands in for Unity's engine API: Application, Debug and PlayerPrefs (stored for real in a file
// under Application.persistentDataPath, read back at first use, so a later run is a returning player).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, Unknown = 42 }

	public static class Application
	{
		static string dataPath;

		/// <summary>Settable by the host (stand-in only). Default: &lt;system temp&gt;/unity-standin/&lt;program name&gt;,
		/// so the example and the tests keep separate stores that outlive the process.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					string program = System.Reflection.Assembly.GetEntryAssembly() != null ? System.Reflection.Assembly.GetEntryAssembly().GetName().Name : "game";
					dataPath = Path.Combine(Path.GetTempPath(), "unity-standin", program);
				}
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}
		/// <summary>Settable by the host (stand-in only); default Android.</summary>
		public static RuntimePlatform platform { get; set; }
		/// <summary>Settable by the host (stand-in only); default reachable over a local network.</summary>
		public static NetworkReachability internetReachability { get; set; }
		/// <summary>The device's language: settable by the host (stand-in only); default English.</summary>
		public static SystemLanguage systemLanguage { get; set; }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		/// <summary>Stand-in only: the last URL given to OpenURL.</summary>
		public static string LastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			Debug.Log("[Application] OpenURL " + url);
			LastOpenedURL = url;
		}
		/// <summary>As Unity does on quit: OnApplicationQuit to the scripts, then PlayerPrefs are saved.</summary>
		public static void Quit()
		{
			Debug.Log("[Application] Quit");
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>()) Engine.Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		internal static void Reset()
		{
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			systemLanguage = SystemLanguage.English;
			LastOpenedURL = null;
		}
		static Application() { Reset(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	/// <summary>Stored in persistentDataPath/PlayerPrefs.txt; loaded at first use (again whenever
	/// persistentDataPath changes, as a new process would); written by Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;
		static string loadedFrom;

		static Dictionary<string, object> Store
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (store != null && loadedFrom == file) return store;
				store = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i") store[key] = int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
						else if (p[0] == "f") store[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
						else store[key] = v;
					}
				return store;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Store.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static void SetString(string key, string value) { Store[key] = value ?? ""; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteAll() { Store.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> e in Store)
			{
				string kind = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				string v = e.Value is float ? ((float)e.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(e.Value, System.Globalization.CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(e.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			File.WriteAllText(loadedFrom, sb.ToString(), Encoding.UTF8);
		}
	}
}
