// Stand-in for Unity's UnityEngine.UI components (not Unity): they hold their values.

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class Slider : Selectable
	{
		/// <summary>
		/// Any value is kept as set, while Unity's Slider clamps it to its minValue to maxValue
		/// range.
		/// </summary>
		public float value;
	}

	public class Scrollbar : Selectable
	{
		public float value;
	}

	public class ScrollRect : Behaviour
	{
		public float horizontalNormalizedPosition;
		public Vector2 velocity;
	}
}
