// Stand-in for UnityEngine.GameObject: a named node of the scene holding components, with its
// active state, tag and layer, and the messages sent to its components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal string sceneName = SceneManagement.SceneManager.Current;
		bool active = true;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] componentTypes) : this(name, typeof(Transform), componentTypes) { }

		internal GameObject(string name, Type transformType, Type[] componentTypes)
		{
			this.name = name;
			isAsset = Engine.BuildingAsset;
			tr = (Transform)Activator.CreateInstance(transformType, true);
			Attach(tr);
			if (!isAsset) Engine.AddRoot(this);
			foreach (var t in componentTypes) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene { sceneName = tr.root.gameObject.sceneName }; } }

		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (!isAsset && before != activeInHierarchy) Engine.HierarchyActiveChanged(this, !before);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		internal void ReplaceTransform(Transform t)
		{
			components[components.IndexOf(tr)] = t;
			t.go = this;
			tr = t;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == tr.GetType()) return tr;
				var nt = (Transform)Activator.CreateInstance(type, true);
				nt.CopyFrom(tr);
				ReplaceTransform(nt);
				return nt;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.name = name;
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && Object.IsAlive(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && Object.IsAlive(c)); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && Object.IsAlive(c)).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return Descendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
		/// <summary>
		/// This stub searches every ancestor whether active or not, unlike Unity, whose
		/// GetComponentInParent without includeInactive returns components only from active
		/// GameObjects.
		/// </summary>
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type) { return Ancestors().Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null); }

		internal IEnumerable<GameObject> Descendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var child in tr.children.ToArray())
				foreach (var d in child.gameObject.Descendants(includeInactive)) yield return d;
		}
		internal IEnumerable<GameObject> Ancestors()
		{
			for (var t = tr; t != null; t = t.parent) yield return t.gameObject;
		}
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(new[] { this }, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static bool Deliver(GameObject[] targets, string methodName, object value)
		{
			bool received = false;
			foreach (var go in targets)
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (!Object.IsAlive(c)) continue;
					var m = Engine.FindMessage(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
			return received;
		}
	}
}
