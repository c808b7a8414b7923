// Stands in for Unity's engine API: UnityEngine.UI. The components hold what the game sets;
// nothing is drawn. A tap is the host's or a test's call (the handler the button would call).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Graphic() { color = Color.white; }
		public Color color { get; set; }
	}

	public class Text : Graphic
	{
		public Text() { text = ""; }
		public string text { get; set; }
	}

	public class Image : Graphic
	{
		float fill = 1f;
		public Sprite sprite { get; set; }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public Selectable() { interactable = true; }
		public bool interactable { get; set; }
	}

	public class Button : Selectable
	{
	}

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class Slider : Selectable
	{
		float v;
		public Slider() { maxValue = 1f; }
		public float minValue { get; set; }
		public float maxValue { get; set; }
		public float value { get { return v; } set { v = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class InputField : Selectable
	{
		string t = "";
		public string text { get { return t; } set { t = value ?? ""; } }
	}

	public class ScrollRect : UIBehaviour
	{
		float h;
		public float horizontalNormalizedPosition { get { return h; } set { h = Mathf.Clamp01(value); } }
	}

	public class LayoutElement : UIBehaviour { }
}
