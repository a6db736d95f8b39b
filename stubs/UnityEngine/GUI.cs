// Stand-in for Unity's immediate-mode GUI: buttons pressed by the console's `gui TEXT`, drawing recorded for `dump` (UnityEngine)
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle box { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		static List<string> drawn = new List<string>();   // what the last frame's OnGUI drew
		static string pressed;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static int depth { get; set; }

		internal static void Reset() { drawn.Clear(); pressed = null; }
		internal static void BeginFrame() { drawn = new List<string>(); }
		internal static List<string> LastFrame() { return drawn; }
		internal static void Press(string text) { pressed = text; }

		// a button's name: its text, else its background texture's name
		static string Label(string text, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text)) return text;
			return style != null && style.normal.background != null ? style.normal.background.name : "";
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			string label = Label(text, style);
			drawn.Add("button \"" + label + "\" " + position);
			// This fires when the console's pressed text equals the label, wherever the button
			// lies, and only for the first such button. Unity's Button answers a click inside its
			// rectangle.
			if (pressed == null || pressed != label) return false;
			pressed = null;
			return true;
		}
		public static void Box(Rect position, string text, GUIStyle style) { drawn.Add("box \"" + Label(text, style) + "\" " + position); }
		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add("texture " + (image != null ? image.name : "null") + " " + position);
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7, Layout = 8, Used = 12 }

	// the GUI event of this frame's OnGUI: the touch's phase, else a repaint
	public sealed class Event
	{
		public EventType type { get; private set; }
		public Vector2 mousePosition { get; private set; }
		public static Event current
		{
			get
			{
				// Each read builds a new event, so Use() doesn't carry over, whereas Unity keeps
				// one Event.current during OnGUI.
				Event e = new Event { type = EventType.Repaint };
				if (Input.touchCount == 0) return e;
				Touch t = Input.GetTouch(0);
				e.mousePosition = new Vector2(t.position.x, Screen.height - t.position.y);
				if (t.phase == TouchPhase.Began) e.type = EventType.MouseDown;
				else if (t.phase == TouchPhase.Moved) e.type = EventType.MouseDrag;
				else if (t.phase == TouchPhase.Ended) e.type = EventType.MouseUp;
				return e;
			}
		}
		public void Use() { type = EventType.Used; }
	}
}
