// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject: the parts a
// game script is made of, with coroutines (and the WaitForSeconds they yield) run by the frame
// loop (Engine.cs).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (go != null && !go.isAsset) Engine.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		/// <summary>
		/// A name that matches no method leaves m null here, so the Invoke call throws a
		/// NullReferenceException, unlike Unity, which logs an error and starts no coroutine.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMessage(GetType(), methodName, value);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.Awaken();
			return so;
		}

		internal void Awaken()
		{
			Engine.SendLifecycle(this, "Awake");
			Engine.SendLifecycle(this, "OnEnable");
		}
	}
}
