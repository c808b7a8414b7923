// Stands in for Unity's engine API: Resources. The assets are what the host registered for a path
// (stand-in only Register); a prefab builder runs once, at the first Load, building an asset
// (not in the scene, no messages) that Instantiate copies into the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction { }

	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Stand-in only: the prefab at this path is built by prefabBuilder at the first Load.</summary>
		public static void Register(string path, Func<GameObject> prefabBuilder) { assets.Remove(path); builders[path] = prefabBuilder; }
		/// <summary>Stand-in only: the asset (sprite, clip, controller, ...) at this path.</summary>
		public static void Register(string path, Object asset) { builders.Remove(path); assets[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object a;
			Func<GameObject> build;
			if (!assets.TryGetValue(path, out a) && builders.TryGetValue(path, out build))
			{
				builders.Remove(path);
				Engine.BuildingAssets++;
				try { a = build(); }
				finally { Engine.BuildingAssets--; }
				assets[path] = a;
			}
			if (a == null) return null;
			if (systemTypeInstance.IsInstanceOfType(a)) return a;
			GameObject go = a as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void Reset() { builders.Clear(); assets.Clear(); }
	}
}
