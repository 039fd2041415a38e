// Stand-in for the engine's player loop: the host steps it a frame at a time. It keeps the scene,
// loads the scenes asked for at the start of a frame, sends Awake, OnEnable, Start, FixedUpdate
// (once a frame: the host's frame is the fixed step), moves the rigid bodies, the trigger messages, Update, LateUpdate,
// OnGUI, OnDisable and OnDestroy in the engine's order, runs coroutines, destroys objects at the end
// of the frame, and sends OnApplicationQuit when the player quits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner; public Coroutine handle;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public float resumeAt; public int frame; public Coroutine waitFor;
		}

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		[ThreadStatic] static int buildingAsset;

		internal static bool BuildingAsset { get { return buildingAsset > 0; } }
		internal static IDisposable AssetScope() { buildingAsset++; return new Scope(() => buildingAsset--); }
		class Scope : IDisposable { readonly Action end; public Scope(Action end) { this.end = end; } public void Dispose() { end(); } }

		/// <summary>Called for an exception thrown by a script; by default it is logged as the engine does.</summary>
		public static Action<Exception> OnScriptException = e => Debug.LogException(e);

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
		internal static GameObject[] Roots() { return roots.Where(g => !g.destroyed).ToArray(); }

		/// <summary>Every live GameObject of the scene, depth first, inactive ones included.</summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (var r in roots.ToArray())
				foreach (var g in r.Descendants(true)) if (!g.destroyed) yield return g;
		}

		/// <summary>Destroys the whole scene and resets the clock and input: a new start.</summary>
		public static void Reset()
		{
			foreach (var r in roots.ToArray()) DestroyNow(r);
			roots.Clear(); behaviours.Clear(); routines.Clear(); pendingDestroy.Clear();
			Time.Reset();
			Input.Reset();
			Resources.ClearCache();
			SceneManagement.SceneManager.Reset();
			Physics.Reset();
		}

		// ---- lifecycle ----
		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.go.isAsset) return;
			behaviours.Add(mb);
			if (c.go.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				SendLifecycle(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnabled && mb.go.activeInHierarchy && !mb.destroyed)
			{
				mb.onEnabled = true;
				SendLifecycle(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			SendLifecycle(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.go.activeInHierarchy) return;
			if (mb.enabled) Activate(mb); else Deactivate(mb);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			foreach (var g in go.Descendants(true).ToArray())
			{
				if (g != go && !g.activeSelf) continue;
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (mb.destroyed) continue;
					if (nowActive) Activate(mb);
					else
					{
						Deactivate(mb);
						routines.RemoveAll(r => r.owner == (object)mb);
					}
				}
			}
		}

		/// <summary>Sends Awake and OnEnable through a freshly built hierarchy, as the engine does after Instantiate.</summary>
		internal static void ActivateTree(GameObject root)
		{
			var all = root.Descendants(true).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
			foreach (var mb in all) if (!behaviours.Contains(mb)) behaviours.Add(mb);
			foreach (var mb in all) if (!mb.destroyed && mb.go.activeInHierarchy) Activate(mb);
		}

		public static void SendLifecycle(Object target, string message)
		{
			var m = FindMessage(target.GetType(), message, null);
			if (m != null) Call(target, m, null);
		}

		internal static void Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				var result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb && (m.Name == "Start" || m.Name.StartsWith("On"))) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { OnScriptException(e.InnerException); }
		}

		internal static MethodInfo FindMessage(Type type, string name, object arg)
		{
			string key = type.FullName + "." + name + "/" + (arg == null ? "" : arg.GetType().FullName);
			if (messageCache.TryGetValue(key, out var cached)) return cached;
			MethodInfo found = null;
			for (var t = type; t != null && found == null; t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				// As in the engine, of overloads the one declared first is called (without the value
				// if it takes none); one that cannot take the value is passed over.
				found = candidates.OrderBy(m => m.MetadataToken).FirstOrDefault(m => m.GetParameters().Length == 0
					|| m.GetParameters().Length == 1 && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			}
			messageCache[key] = found;
			return found;
		}

		/// <summary>The player quits: every behaviour of the scene gets OnApplicationQuit.</summary>
		public static void Quit() { Broadcast("OnApplicationQuit"); }

		public static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out var t)) return t;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
				if (t != null) break;
			}
			return typeCache[name] = t;
		}

		// ---- the frame ----
		/// <summary>Runs one frame of dt seconds: the scenes asked for, Start, FixedUpdate, the trigger messages, Update, coroutines, LateUpdate, OnGUI, then the destroys due.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			Graphics.BeginFrame();
			SceneManagement.SceneManager.LoadPending();
			RunStarts();
			Broadcast("FixedUpdate");
			Physics.MoveBodies(dt);
			Physics.SendTriggerMessages();
			Broadcast("Update");
			foreach (var r in routines.ToArray())
				if (r.frame < Time.frameCount && r.resumeAt <= Time.time && (r.waitFor == null || r.waitFor.done)) Resume(r);
			RunStarts();
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			foreach (var d in pendingDestroy.Where(p => p.Value <= Time.time).ToArray())
			{
				pendingDestroy.Remove(d);
				if (Object.IsAlive(d.Key)) DestroyNow(d.Key);
			}
		}

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var mb in behaviours.ToArray())
				{
					if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
					mb.started = any = true;
					SendLifecycle(mb, "Start");
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (var mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.started || !mb.isActiveAndEnabled) continue;
				SendLifecycle(mb, message);
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float at)
		{
			if (obj is ScriptableObject || (obj is GameObject g && g.isAsset)) { obj.destroyed = true; return; }
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, at));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.destroyed) return;
				var all = go.Descendants(true).ToArray();
				foreach (var mb in all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray()) Deactivate(mb);
				foreach (var mb in all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray()) Remove(mb);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else roots.Remove(go);
				foreach (var g in all) { foreach (var c in g.components) c.destroyed = true; g.destroyed = true; }
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { Deactivate(mb); Remove(mb); }
				c.destroyed = true;
				c.go?.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Remove(MonoBehaviour mb)
		{
			if (mb.awoken && !mb.destroyed) SendLifecycle(mb, "OnDestroy");
			behaviours.Remove(mb);
			routines.RemoveAll(r => r.owner == (object)mb);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner, handle = new Coroutine() };
			if (routine == null) { r.handle.done = true; return r.handle; }
			r.stack.Push(routine);
			routines.Add(r);
			Resume(r);
			return r.handle;
		}

		static void Resume(Routine r)
		{
			r.waitFor = null;
			r.frame = Time.frameCount;
			while (r.stack.Count > 0)
			{
				if (!routines.Contains(r)) return;
				var top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { routines.Remove(r); r.handle.done = true; OnScriptException(e); return; }
				if (!more) { r.stack.Pop(); continue; }
				var y = top.Current;
				if (y is WaitForSeconds w) { r.resumeAt = Time.time + w.seconds; return; }
				if (y is Coroutine c) { if (!c.done) { r.waitFor = c; r.resumeAt = 0f; return; } continue; }
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				if (y is AsyncOperation) continue;
				r.resumeAt = 0f;
				return;
			}
			routines.Remove(r);
			r.handle.done = true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
	}
}
