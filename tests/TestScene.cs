using Xunit;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Fresh engine, stores and UFE state for each test; the boot scene as the start builds it.</summary>
static class TestScene
{
	static Dictionary<FieldInfo, object> initial;

	public static void Reset()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		UFE.Reset();
		ControlFreak2.CF2Input.ResetState();
		// The game's static state as the first test found it, as in a new process.
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (System.Type type in typeof(GameConstants).Assembly.GetTypes())
				if (!type.ContainsGenericParameters)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!field.IsLiteral && !field.IsInitOnly) initial[field] = field.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> field in initial) field.Key.SetValue(null, field.Value);
	}

	/// <summary>A fresh boot: the stores and prefabs setUp leaves, the example's assets and boot scene, one second of frames.</summary>
	public static void Boot(System.Action setUp = null)
	{
		Reset();
		if (setUp != null) setUp();
		global::Boot.RegisterAssets();
		global::Boot.BuildScene();
		Engine.Run(1f);
	}

	/// <summary>Nothing the game ran threw.</summary>
	public static void NoErrors()
	{
		Assert.Empty(Engine.Errors);
	}
}
