// Engine stand-in: the immediate GUI. It records what each call draws (Host.Drawn) and a button
// returns true when the host clicked its text (Host.Click).
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.white;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle(), textArea = new GUIStyle();
		public GUIStyle horizontalScrollbar = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle();
		public GUIStyle[] customStyles = { new GUIStyle(), new GUIStyle() };
	}

	public static class GUI
	{
		internal static int sliderIndex;
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();

		static void Record(string kind, string text, float value = 0)
		{
			Host.drawing.Add(new GUIRecord { Kind = kind, Text = text, Value = value });
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("Button", text);
			return Host.clicks.Remove(text);
		}
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, style.normal.textColor.a); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text); }
		public static void Box(Rect position, string text) { Box(position, text, skin.box); }
		public static string TextArea(Rect position, string text, GUIStyle style) { Record("TextArea", text); return text; }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", image == null ? "" : image.name); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			float set;
			if (Host.sliders.TryGetValue(sliderIndex++, out set)) value = Mathf.Clamp(set, leftValue, rightValue);
			Record("Slider", "", value);
			return value;
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue, GUIStyle style)
		{
			Record("Scrollbar", "", size);
			return value;
		}
	}
}
