// Stand-in for the engine's immediate-mode UI (GUI, GUILayout, GUIStyle, GUILayoutOption, Event
// and EventType): nothing is drawn and nothing is ever clicked, so every control returns what it
// was given (buttons false, fields their text, sliders their value, windows their rect). The
// current event is always a repaint.
namespace UnityEngine
{
	public enum EventType { Repaint = 7 }

	public sealed class Event
	{
		public static Event current { get; set; } = new Event { type = EventType.Repaint };
		public EventType type { get; set; }
	}

	// A style named by a string ("box") is taken and ignored.
	public class GUIStyle
	{
		public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static bool Button(Rect position, string text) { return false; }
		public static void DragWindow() { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { func?.Invoke(id); return screenRect; }
	}
}
