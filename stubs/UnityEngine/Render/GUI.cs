// Stand-in for the engine's immediate-mode UI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin,
// GUILayoutOption, Event): nothing is drawn and nothing is ever clicked, so every control returns
// what it was given (buttons false, fields their text, sliders their value, windows their rect).
using System;

namespace UnityEngine
{
	public enum EventType { ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12}
	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Command = 8}

	public sealed class Event
	{
		public static Event current { get; set; } = new Event { type = EventType.Repaint };
		public EventType type { get; set; } = EventType.Layout;
		public Vector2 mousePosition { get; set; }
		public Vector2 delta { get; set; }
		public int button { get; set; }
		public int clickCount { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public EventModifiers modifiers { get; set; }
		public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
		public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
		public void Use() { type = EventType.Used; }
	}

	public class GUIContent
	{
		public string text { get; set; } = "";
		public Texture image { get; set; }
		public string tooltip { get; set; } = "";
		public static GUIContent none { get { return new GUIContent(""); } }
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public string name { get; set; } = "";
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public GUIStyleState focused { get; set; } = new GUIStyleState();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; } = true;
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public float lineHeight { get { return fontSize > 0 ? fontSize * 1.15f : 16f; } }
		public static GUIStyle none { get { return new GUIStyle(); } }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; normal = other.normal; hover = other.hover; active = other.active; focused = other.focused;
			font = other.font; fontSize = other.fontSize;
			wordWrap = other.wordWrap; richText = other.richText; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
		}
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" }, label = new GUIStyle { name = "label" }, button = new GUIStyle { name = "button" };
		public GUIStyle textField = new GUIStyle { name = "textfield" }, textArea = new GUIStyle { name = "textarea" }, toggle = new GUIStyle { name = "toggle" };
		public GUIStyle window = new GUIStyle { name = "window" }, horizontalSlider = new GUIStyle { name = "horizontalslider" }, verticalSlider = new GUIStyle { name = "verticalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle(), verticalSliderThumb = new GUIStyle(), horizontalScrollbar = new GUIStyle(), verticalScrollbar = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind; internal readonly object value;
		internal GUILayoutOption(string kind, object value) { this.kind = kind; this.value = value; }
	}

	public enum ScaleMode {}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";
		public static GUISkin skin { get { return defaultSkin ?? (defaultSkin = ScriptableObject.CreateInstance<GUISkin>()); } set { defaultSkin = value; } }
		static GUISkin defaultSkin;

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, GUIContent content) { }
		public static void Box(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, GUIContent content) { return false; }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }
		public static bool Button(Rect position, Texture image) { return false; }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextField(Rect position, string text, int maxLength) { return text; }
		public static string TextField(Rect position, string text, GUIStyle style) { return text; }
		public static string TextArea(Rect position, string text) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func?.Invoke(id); return clientRect; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { func?.Invoke(id); return clientRect; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { func?.Invoke(id); return clientRect; }
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand); }

		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Box(GUIContent content, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return false; }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return value; }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return value; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { func?.Invoke(id); return screenRect; }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) { func?.Invoke(id); return screenRect; }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, params GUILayoutOption[] options) { func?.Invoke(id); return screenRect; }
	}
}
