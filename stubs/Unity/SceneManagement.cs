// Stands in for Unity's engine API: UnityEngine.SceneManagement. A scene is a builder the host
// registered (stand-in only RegisterScene); LoadScene, at the end of the frame as in Unity (or at the
// start of the next frame when called between frames), destroys every object not kept by
// DontDestroyOnLoad and runs the builder; as in a scene load, the built objects get Awake / OnEnable
// only after the builder returns (so the builder can set their fields first).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static Scene active = new Scene { name = "", buildIndex = 0 };
		static int pending = -1;

		/// <summary>Stand-in only: build index = order of registration.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, builder));
		}

		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(string sceneName) { LoadScene(scenes.FindIndex(s => s.Key == sceneName), sceneName); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, "#" + sceneBuildIndex); }
		static void LoadScene(int index, string label)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pending = index;
		}

		internal static void LoadPending()
		{
			if (pending < 0) return;
			int index = pending;
			pending = -1;
			Engine.DestroySceneObjects();
			active = new Scene { name = scenes[index].Key, buildIndex = index };
			Engine.BuildScene(scenes[index].Value);
		}

		internal static void Reset()
		{
			scenes.Clear();
			pending = -1;
			active = new Scene { name = "", buildIndex = 0 };
		}
	}
}
