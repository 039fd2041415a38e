// Stand-in for the engine's immediate-mode UI (GUI, GUILayout, GUIStyle, GUILayoutOption, Event
// and EventType), whose OnGUI the engine calls once a frame. Nothing is drawn. The player's input
// is given by the text the player sees: GUI.Click(text) presses the next button of that text, and
// GUI.Enter(label, values) types or slides the values, in order, into the next controls drawn after
// the label of that text (a window's title counts as a label). Each is used once; a control with no
// input returns what it was given. The current event is always a repaint.
using System.Collections.Generic;
using System.Globalization;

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

		static readonly List<string> clicks = new List<string>();
		static readonly List<KeyValuePair<string, Queue<string>>> entries = new List<KeyValuePair<string, Queue<string>>>();
		static Queue<string> typing;

		/// <summary>The player presses the next button showing this text.</summary>
		public static void Click(string text) { clicks.Add(text); }

		/// <summary>The player types or slides these values into the controls that follow the label of this text.</summary>
		public static void Enter(string label, params string[] values) { entries.Add(new KeyValuePair<string, Queue<string>>(label, new Queue<string>(values))); }

		internal static void Labelled(string text)
		{
			int i = entries.FindIndex(e => e.Key == text);
			if (i < 0) return;
			typing = entries[i].Value;
			entries.RemoveAt(i);
		}
		internal static bool Clicked(string text) { return clicks.Remove(text); }
		internal static string Typed() { return typing != null && typing.Count > 0 ? typing.Dequeue() : null; }

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static bool Button(Rect position, string text) { return Clicked(text); }
		public static void DragWindow() { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Labelled(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Typed() ?? text; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Typed() ?? text; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { var typed = GUI.Typed(); return typed == null ? value : bool.Parse(typed); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			var typed = GUI.Typed();
			return typed == null ? value : Mathf.Clamp(float.Parse(typed, CultureInfo.InvariantCulture), leftValue, rightValue);
		}
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			GUI.Labelled(text);
			func?.Invoke(id);
			return screenRect;
		}
	}
}
