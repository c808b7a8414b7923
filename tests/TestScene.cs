using Xunit;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Fresh engine, stores and UFE state for each test; the boot scene as the start builds it.</summary>
static class TestScene
{
	public static void Reset()
	{
		Engine.Reset();
		UFE.Reset();
		ControlFreak2.CF2Input.ResetState();
		PlayerPrefs.DeleteAll();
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
