// Stands in for Unity's engine API: Input (mouse, touches, keys). The device is the host:
// it sets the state through the stand-in-only setters; "Down"/"Up" hold for the frame after a change.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<int> held = new HashSet<int>(), heldLastFrame = new HashSet<int>();
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return Down((int)KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return Up((int)KeyCode.Mouse0 + button); }
		public static bool GetKeyDown(KeyCode key) { return Down((int)key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		static bool Down(int code) { return held.Contains(code) && !heldLastFrame.Contains(code); }
		static bool Up(int code) { return !held.Contains(code) && heldLastFrame.Contains(code); }

		/// <summary>Stand-in only: pointer at pos, left button held or not.</summary>
		public static void SetMouse(Vector3 pos, bool leftHeld)
		{
			mousePosition = pos;
			SetKey(KeyCode.Mouse0, leftHeld);
		}
		/// <summary>Stand-in only: the touches the next frames see (until set again).</summary>
		public static void SetTouches(params Touch[] current) { touches = current ?? new Touch[0]; }
		/// <summary>Stand-in only.</summary>
		public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add((int)key); else held.Remove((int)key); }

		internal static void EndFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(held);
		}
		internal static void Reset()
		{
			held.Clear(); heldLastFrame.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
