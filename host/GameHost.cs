using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// What the engine and the scenes do for the game: the objects each scene holds, the frame
	/// loop, the player's touches and keys, and what the screen shows.
	/// </summary>
	public class GameHost
	{
		public const float FrameTime = 1f / 30f;
		readonly TextWriter output;

		public GameHost(TextWriter output)
		{
			this.output = output;
			UnityEngine.Debug.Output = (type, text) => output.WriteLine(type == LogType.Log ? text : type + ": " + text);
		}

		/// <summary>Starts the game as it ships, from the login scene, and runs frames until the main scene has loaded (a failed sign-in keeps the game at the login scene).</summary>
		public void Start()
		{
			Engine.Reset();
			mainLoaded = false;
			SceneManager.AddScene(SceneLoadManager.LoginScene, BuildLogin);
			SceneManager.AddScene(SceneLoadManager.LoadingScene, () => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("LoadingCanvas")));
			SceneManager.AddScene(SceneLoadManager.MainScene, BuildMain);
			SceneManager.LoadScene(SceneLoadManager.LoginScene);
			for (float t = 0f; !mainLoaded && t < MaxStartSeconds; t += FrameTime) Step();
		}

		const float MaxStartSeconds = 10f;
		bool mainLoaded;

		/// <summary>The login scene: the scene loader, the backend, the haiku and downloadable-content managers, the analytics, the error and debug canvases and the login screen.</summary>
		static void BuildLogin()
		{
			new GameObject("SceneLoadManager").AddComponent<SceneLoadManager>();
			new GameObject("BaaSManager").AddComponent<BaaSManager>();
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("HaikuManager"));
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DLCManager"));
			new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ErrorCanvas"));
			new GameObject("DebugCanvas", typeof(RectTransform), typeof(Canvas), typeof(DebugCanvas));
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("LoginCanvas"));
		}

		/// <summary>The main scene: the camera rig (FlatLandCam's look-at point, zoom path and camera), the event system, the touch handler (pinch and rotate on), the day cycle, the drag manager, the location service, the engagement manager, the CoreController with its UI parameters, the fermions' debug labels, the inventory setup, the AnalyticsManager and the store (IAPManager).</summary>
		void BuildMain()
		{
			mainLoaded = true;
			var camera = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("CameraRig")).transform.Find("Main Camera").gameObject;
			new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			var touch = new GameObject("TouchHandler").AddComponent<TouchHandler>();
			touch.gameCam = camera;
			touch.enableZoomControl = touch.enableRotationControl = true;
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DayNightController"));
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DragManager"));
			new GameObject("LocationServices").AddComponent<LocationServicesBehaviour>();
			new GameObject("EngagementManager").AddComponent<Brasarix.EngagementManager>();
			var core = new GameObject("CoreController");
			core.AddComponent<UiParameters>().stardustParam = new UiParameters.StardustParam();
			core.AddComponent<CoreController>();
			new GameObject("FermionDebugStringManager").AddComponent<FermionDebugStringManager>();
			new GameObject("InventorySetup").AddComponent<InventorySetup>().inventoryData = Resources.Load<InventoryDefinitionData>("InventoryData");
			new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
			IAPManager.Instance().SetUp();
		}

		public void Step() { Engine.Step(FrameTime); }

		bool quit;

		/// <summary>The player leaves the game, once: the scene hears OnApplicationQuit.</summary>
		public void Quit()
		{
			if (quit) return;
			quit = true;
			Engine.Quit();
		}

		public void Wait(float seconds)
		{
			for (float t = 0f; t < seconds - 0.0001f; t += FrameTime) Step();
		}

		/// <summary>Runs commands until the input ends or says quit.</summary>
		public void Run(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null)
				if (!Command(line)) break;
		}

		public void Run(string commands) { Run(new StringReader(commands)); }

		/// <summary>Carries out one command; false on quit.</summary>
		public bool Command(string line)
		{
			var parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
			Func<int, float> num = i => float.Parse(parts[i], CultureInfo.InvariantCulture);
			try
			{
				switch (parts[0].ToLowerInvariant())
				{
					case "wait": Wait(num(1)); break;
					case "tap": Press(new Vector2(num(1), num(2)), 0f); break;
					case "hold": Press(new Vector2(num(1), num(2)), num(3)); break;
					case "drag": Drag(new Vector2(num(1), num(2)), new Vector2(num(3), num(4)), num(5), parts.Length > 6 ? num(6) : 0f); break;
					case "pinch": TwoFingers(new Vector2(num(1), num(2)), num(3), 0f); break;
					case "rotate": TwoFingers(new Vector2(num(1), num(2)), 1f, num(3)); break;
					case "scroll": Scroll(num(1)); break;
					case "key": Key(parts[1]); break;
					case "click": Click(string.Join(" ", parts.Skip(1))); break;
					case "show": Show(); break;
					case "quit": Quit(); return false;
					default: output.WriteLine("unknown command: " + line); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				output.WriteLine("bad command: " + line);
			}
			return true;
		}

		void Press(Vector2 at, float seconds)
		{
			Input.SetFinger(0, at);
			Step();
			Wait(seconds);
			Input.ReleaseFinger(0);
			Step();
		}

		/// <summary>A finger slides from one point to another. The event system's part: a drag that starts on a UI element taking drags (an item of the hub) is sent to it too.</summary>
		/// <summary>A finger goes down, stays there for hold seconds (picking up what is under it), slides over and lifts.</summary>
		void Drag(Vector2 from, Vector2 to, float seconds, float hold)
		{
			var ui = UiDragTarget(from);
			var pointer = new PointerEventData(EventSystem.current) { position = from };
			Input.SetFinger(0, from);
			Step();
			Wait(hold);
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 1; i <= frames; i++)
			{
				pointer.position = Vector2.Lerp(from, to, (float)i / frames);
				Input.SetFinger(0, pointer.position);
				if (ui != null && ui.activeInHierarchy && i == 1) foreach (var h in ui.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(pointer);
				if (ui != null && ui.activeInHierarchy) foreach (var h in ui.GetComponents<IDragHandler>()) h.OnDrag(pointer);
				Step();
			}
			Input.ReleaseFinger(0);
			if (ui != null && ui.activeInHierarchy) foreach (var h in ui.GetComponents<IEndDragHandler>()) h.OnEndDrag(pointer);
			Step();
		}

		/// <summary>The first UI element under the point, or its first parent, that takes drags; null when none does.</summary>
		static GameObject UiDragTarget(Vector2 at)
		{
			var hits = new List<RaycastResult>();
			foreach (var raycaster in UnityEngine.Object.FindObjectsOfType<GraphicRaycaster>())
				if (hits.Count == 0) raycaster.Raycast(new PointerEventData(EventSystem.current) { position = at }, hits);
			for (var t = hits.Count > 0 ? hits[0].gameObject.transform : null; t != null; t = t.parent)
				if (t.GetComponent<IDragHandler>() != null) return t.gameObject;
			return null;
		}

		/// <summary>Two fingers about a centre, spread by scale and turned by degrees over half a second.</summary>
		void TwoFingers(Vector2 centre, float scale, float degrees)
		{
			const float radius = 100f;
			const int frames = 15;
			for (int i = 0; i <= frames; i++)
			{
				float k = (float)i / frames;
				float r = radius * Mathf.Lerp(1f, scale, k), a = degrees * k * Mathf.Deg2Rad;
				var offset = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * r;
				Input.SetFinger(0, centre - offset);
				Input.SetFinger(1, centre + offset);
				Step();
			}
			Input.ReleaseFinger(0);
			Input.ReleaseFinger(1);
			Step();
		}

		/// <summary>The mouse wheel turns by amount (the engine's "Mouse ScrollWheel" axis) for one frame.</summary>
		void Scroll(float amount)
		{
			Input.mousePresent = true;
			Input.SetAxis("Mouse ScrollWheel", amount);
			Step();
		}

		void Key(string name)
		{
			var key = Input.KeyFromName(name);
			if (key == KeyCode.None) { output.WriteLine("unknown key: " + name); return; }
			Input.SetKey(key, true);
			Step();
			Input.SetKey(key, false);
			Step();
		}

		/// <summary>The event system's part: the active, interactable Button (else Toggle) on the object of that name is clicked.</summary>
		void Click(string name)
		{
			var named = Engine.SceneObjects().Where(g => g.name == name && g.activeInHierarchy).ToList();
			var button = named.Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.isActiveAndEnabled && b.interactable);
			var toggle = named.Select(g => g.GetComponent<Toggle>()).FirstOrDefault(t => t != null && t.isActiveAndEnabled && t.interactable);
			if (button != null) button.onClick.Invoke();
			else if (toggle != null) toggle.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
			else { output.WriteLine("nothing to click: " + name); return; }
			Step();
		}

		/// <summary>Prints each active canvas's active texts as path: text, then the world objects by type (their scripts, else their lines and playing particles) with their positions, then the meshes drawn by script.</summary>
		public void Show()
		{
			foreach (var canvas in Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<Canvas>() != null && g.transform.parent == null))
			{
				output.WriteLine("[" + canvas.name + "]");
				foreach (var text in canvas.GetComponentsInChildren<Text>())
					if (text.enabled) output.WriteLine(PathOf(text.transform) + ": " + text.text);
			}
			output.WriteLine("[world]");
			foreach (var go in Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponentInParent<Canvas>() == null))
			{
				var scripts = go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly != typeof(MonoBehaviour).Assembly).Select(c => c.GetType().Name).ToArray();
				if (scripts.Length == 0) scripts = go.GetComponents<Component>().Where(c => c is LineRenderer || (c is ParticleSystem && ((ParticleSystem)c).isPlaying)).Select(c => c.GetType().Name).ToArray();
				if (scripts.Length == 0) continue;
				output.WriteLine(string.Join(",", scripts) + " " + go.name + " " + go.transform.position);
			}
			foreach (var mesh in Graphics.Drawn)
				output.WriteLine("mesh " + mesh.Key.name + " " + mesh.Value.MultiplyPoint(Vector3.zero));
		}

		static string PathOf(Transform t)
		{
			var names = new List<string>();
			for (; t != null; t = t.parent) names.Insert(0, t.name);
			return string.Join("/", names);
		}
	}
}
