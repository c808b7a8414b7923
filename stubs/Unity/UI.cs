// Stands in for Unity's engine API: UnityEngine.UI. The components hold what the game sets and
// raise their events; nothing is drawn. Taps are the host's or a test's calls (Button.onClick.Invoke()).
using System;
using UnityEngine.Events;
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
		public int fontSize { get; set; }
	}

	public class Image : Graphic
	{
		public Image() { fillAmount = 1f; }
		public Sprite sprite { get; set; }
		float fill;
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
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public Button() { onClick = new ButtonClickedEvent(); }
		public ButtonClickedEvent onClick { get; set; }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public Toggle() { onValueChanged = new ToggleEvent(); }
		public ToggleEvent onValueChanged { get; set; }
		bool on;
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public Slider() { maxValue = 1f; onValueChanged = new SliderEvent(); }
		public SliderEvent onValueChanged { get; set; }
		public float minValue { get; set; }
		public float maxValue { get; set; }
		float v;
		public float value
		{
			get { return v; }
			set { float n = Mathf.Clamp(value, minValue, maxValue); if (n == v) return; v = n; onValueChanged.Invoke(n); }
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		public InputField() { onValueChanged = new OnChangeEvent(); onEndEdit = new SubmitEvent(); }
		public OnChangeEvent onValueChanged { get; set; }
		public SubmitEvent onEndEdit { get; set; }
		string t = "";
		public string text { get { return t; } set { value = value ?? ""; if (t == value) return; t = value; onValueChanged.Invoke(value); } }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		float h, vert;
		public float horizontalNormalizedPosition { get { return h; } set { h = Mathf.Clamp01(value); } }
		public float verticalNormalizedPosition { get { return vert; } set { vert = Mathf.Clamp01(value); } }
	}

	public class LayoutElement : UIBehaviour { }

	public class CanvasScaler : UIBehaviour { }
}
