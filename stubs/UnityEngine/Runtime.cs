// Stand-in for the engine's runtime services: Time (stepped by the host's frame loop), Input
// (touches, mouse, keys, the mouse wheel's axis and the location service's enabled flag, fed by
// the host), Debug (printed; the game runs as a release build, not a debug one), Application
// (persistentDataPath from the setting UNITY_PERSISTENT_DATA_PATH, else a folder beside the
// program), Screen and PlayerPrefs (a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt;
			time += dt;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = 0f; frameCount = 0; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Return = 13, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3,
		A = 97, B, C, H = 104, I, L = 108, N = 110, O, P, R = 114, T = 116, W = 119, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End,
		F1 = 282, F2, F3, F5 = 286,
		Mouse0 = 323, Mouse1}

	// The default (0) is stopped.
	public enum LocationServiceStatus { Running = 1 }

	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
	}

	/// <summary>The device's location service: the host sets whether the user enabled it.</summary>
	public class LocationService
	{
		/// <summary>The setting UNITY_LOCATION="lat,lon" gives the device a fix and switches the service on; without it there is none.</summary>
		public LocationService()
		{
			var fix = (Environment.GetEnvironmentVariable("UNITY_LOCATION") ?? "").Split(',');
			float lat, lon;
			var inv = System.Globalization.CultureInfo.InvariantCulture;
			if (fix.Length == 2 && float.TryParse(fix[0], System.Globalization.NumberStyles.Float, inv, out lat) && float.TryParse(fix[1], System.Globalization.NumberStyles.Float, inv, out lon))
			{
				isEnabledByUser = true;
				lastData = new LocationInfo { latitude = lat, longitude = lon };
			}
		}
		public bool isEnabledByUser { get; set; }
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData { get; private set; }
		/// <summary>Runs only while the user has the service enabled.</summary>
		public void Start() { if (isEnabledByUser) status = LocationServiceStatus.Running; }
	}

	/// <summary>Input as the host feeds it: touches, the mouse, its wheel and keys of the current frame.</summary>
	public static class Input
	{
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		static readonly Dictionary<int, Vector2> nextFingers = new Dictionary<int, Vector2>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>(), nextAxes = new Dictionary<string, float>();

		public static LocationService location { get; } = new LocationService();
		public static bool mousePresent { get; set; }
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		// Only the axes the host moves (the mouse wheel) leave rest, each for one frame.
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }

		public static KeyCode KeyFromName(string name)
		{
			name = name.Trim();
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			switch (name.ToLowerInvariant())
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.Return;
			}
			return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
		}

		// ---- fed by the host ----
		/// <summary>Puts a finger at a screen position (down or moved) for the next frame.</summary>
		public static void SetFinger(int id, Vector2 position) { nextFingers[id] = position; }
		/// <summary>Lifts a finger before the next frame.</summary>
		public static void ReleaseFinger(int id) { nextFingers.Remove(id); }
		/// <summary>Presses (true) or releases (false) a key before the next frame.</summary>
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) nextDown.Add(key); else nextUp.Add(key); }
		/// <summary>Moves an axis (the mouse wheel, "Mouse ScrollWheel") by value in the next frame.</summary>
		public static void SetAxis(string axisName, float value) { nextAxes[axisName] = value; }

		internal static void BeginFrame()
		{
			touchList.Clear();
			foreach (var id in fingers.Keys.Union(nextFingers.Keys).OrderBy(i => i).ToArray())
			{
				bool was = fingers.TryGetValue(id, out var oldPos), now = nextFingers.TryGetValue(id, out var newPos);
				var phase = !was ? TouchPhase.Began : !now ? TouchPhase.Ended : newPos == oldPos ? TouchPhase.Stationary : TouchPhase.Moved;
				var pos = now ? newPos : oldPos;
				touchList.Add(new Touch { fingerId = id, position = pos, deltaPosition = was && now ? newPos - oldPos : Vector2.zero, deltaTime = Time.deltaTime, phase = phase });
				if (now) fingers[id] = newPos; else fingers.Remove(id);
			}
			if (touchList.Count > 0)
			{
				var first = touchList[0];
				mousePosition = first.position;
				if (first.phase == TouchPhase.Began) nextDown.Add(KeyCode.Mouse0);
				if (first.phase == TouchPhase.Ended) nextUp.Add(KeyCode.Mouse0);
			}
			down.Clear();
			foreach (var k in nextDown) { down.Add(k); held.Add(k); }
			foreach (var k in nextUp) held.Remove(k);
			nextDown.Clear(); nextUp.Clear();
			axes.Clear();
			foreach (var a in nextAxes) axes[a.Key] = a.Value;
			nextAxes.Clear();
		}

		internal static void Reset()
		{
			touchList.Clear(); fingers.Clear(); nextFingers.Clear(); held.Clear(); down.Clear(); nextDown.Clear(); nextUp.Clear();
			axes.Clear(); nextAxes.Clear();
			mousePosition = Vector3.zero;
			mousePresent = false;
		}
	}

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>Where the log goes; the host prints it.</summary>
		public static Action<LogType, string> Output = (type, text) => Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Output(LogType.Log, message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Output(LogType.Warning, message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Output(LogType.Error, message == null ? "Null" : message.ToString()); }
		public static void LogException(Exception exception) { Output(LogType.Exception, exception.ToString()); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
	}

	public static class Application
	{
		static string savePath;
		/// <summary>The save folder: the setting UNITY_PERSISTENT_DATA_PATH, else a folder beside the program.</summary>
		public static string persistentDataPath
		{
			get
			{
				var p = savePath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "persistent");
				Directory.CreateDirectory(p);
				return p;
			}
			set { savePath = value; }
		}
		public static string version { get; set; } = "1.0";
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	/// <summary>Player preferences, kept in a file in the save folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (var line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('=');
							if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return values;
			}
		}

		/// <summary>Forgets what was read, so the next call reads the file of the current save folder.</summary>
		public static void Reload() { values = null; }
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value))); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
	}
}
