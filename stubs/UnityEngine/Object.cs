// Stand-in for UnityEngine.Object and SendMessageOptions: the base of everything the engine owns.
// A destroyed object compares equal to null and is false as a bool; Instantiate makes a deep copy,
// Destroy acts at the end of the frame; DontDestroyOnLoad keeps an object when another scene loads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		[NonSerialized] internal int instanceId = nextId++;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public string name
		{
			get { return this is Component c && c.go != null ? c.go.name : objectName; }
			set { if (this is Component c && c.go != null) c.go.name = value; else objectName = value ?? ""; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !IsAlive(this)); }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !IsAlive(x), yNull = !IsAlive(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// The allowDestroyingAssets argument is ignored in this stub, which destroys any live
		/// object; Unity refuses to destroy an asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (IsAlive(obj)) Engine.DestroyNow(obj); }
		/// <summary>The object's root is kept when another scene loads alone.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// This stub marks the root of a parented object's hierarchy to be kept; Unity keeps
			// only a root GameObject, or a component on one, and only warns for any other object.
			if (go != null) go.transform.root.gameObject.sceneName = SceneManagement.SceneManager.KeptScene;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	// Whether GameObject.SendMessage logs an error when nothing receives the message.
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
