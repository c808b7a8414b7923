// Stand-in for the ControlFreak2 touch-controls package (a device): the host sets the axes and
// buttons that the on-screen controls would report; InputRig is the rig of touch controls.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input
	{
		public static InputRig activeRig;
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		public static bool GetButton(string buttonName)
		{
			bool held;
			return buttons.TryGetValue(buttonName, out held) && held;
		}

		/// <summary>stand-in only: the value the touch controls report for the axis.</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		/// <summary>stand-in only: whether the touch controls hold the button.</summary>
		public static void SetButton(string buttonName, bool held) { buttons[buttonName] = held; }
		/// <summary>stand-in only: every axis back to 0, every button released, no active rig.</summary>
		public static void ResetState() { axes.Clear(); buttons.Clear(); activeRig = null; }
	}

	public class InputRig : MonoBehaviour
	{
		bool hiddenManually;

		public bool AreTouchControlsHiddenManually() { return hiddenManually; }

		/// <summary>Shows or hides the rig's controls (its child objects).</summary>
		public void ShowOrHideTouchControls(bool show, bool noAnimation)
		{
			hiddenManually = !show;
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(show);
		}
	}
}
