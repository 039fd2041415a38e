/*
 * Extension methods on GameObject for finding components across an object and its children,
 * editing or wiring up UI components found by GameObject name, cloning objects with only their
 * visual components, and printing the hierarchy. Most lookups go through
 * GetComponentsInSelfOrChildren. GetComponentsInChildren also returns matches on the object
 * itself, so "children" here always includes the root. The UI setters and DoOnComponent find their
 * target with the name-based GetComponent overload, which searches only active objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections.Generic;

public static class GameObjectExtensions
{
	public static TComponent AddComponent<TComponent>(this GameObject go, TComponent toAdd) where TComponent : Component
	{
		// Adds a fresh component of the same type, then returns the result of calling GetCopyOf on
		// it with toAdd.
		return go.AddComponent<TComponent>().GetCopyOf(toAdd);
	}

	public static TComponent EnsureComponent<TComponent>(this GameObject go) where TComponent : Component
	{
		TComponent component = go.GetComponent<TComponent>();
		// Unity's bool conversion treats a destroyed component as missing, so a new one is added
		// in that case too.
		if (!component)
		{
			component = go.AddComponent<TComponent>();
		}

		return component;
	}

	public static void ForEachComponent<TComponent>(this GameObject go, Action<TComponent> action, bool includeInactive = false) where TComponent : Component
	{
		foreach (TComponent component in GetComponentsInSelfOrChildren<TComponent>(go, includeInactive))
		{
			action(component);
		}
	}

	public static void DoForParents<T>(this GameObject go, Action<T> action)
	{
		// Starts at the parent, so components on go itself are never passed to the action; the
		// walk ends after the root.
		for (Transform p = go.transform.parent; p != null; p = p.parent)
		{
			foreach (T w in p.GetComponents<T>())
			{
				action(w);
			}
		}
	}

	public static GameObject InstantiateWithRenderableComponents(this GameObject original)
	{
		GameObject instance = GameObject.Instantiate(original);
		instance.ForEachComponent<Component>((component) =>
		{
			// Only renderers, animators, mesh filters, transforms, projectors and EasyDecal
			// components survive on the clone. Destroy is deferred to the end of the frame, so the
			// loop and the lookups below still see every component.
			if (!(component is Renderer) && !(component is Animator) && !(component is MeshFilter) && !(component is Transform) && !(component is Projector) && !(component is ch.sycoforge.Decal.EasyDecal))
			{
				GameObject.Destroy(component);
			}
			
			// Copies the projector size from the projector in the same place on the original,
			// orthographic size or field of view depending on its mode.
			if ((component is Projector))
			{
				// Pairs each cloned projector with the original by its index in
				// GetComponentsInChildren, which relies on both hierarchies listing projectors in
				// the same order.
				Projector originalProj = original.GetComponentsInChildren<Projector>()[Array.IndexOf(instance.GetComponentsInChildren<Projector>(), component)];
				if (originalProj.orthographic)
				{
					(component as Projector).orthographicSize = originalProj.orthographicSize;
				}
				else
				{
					(component as Projector).fieldOfView = originalProj.fieldOfView;
				}
			}
		});

		return instance;
	}

	public static void Print(this GameObject go, string header = "")
	{
		// A newline follows the header only when one is given, so with no header the log starts
		// with the hierarchy itself.
		if (header != string.Empty)
		{
			header = header + "\n";
		}
		Debug.Log(header + GetString(go));
	}

	public static TComponent[] GetComponentsWhere<TComponent>(this GameObject go, Func<TComponent, bool> predicate, bool includeInactive = false) where TComponent : Component
	{
		TComponent[] components = GetComponentsInSelfOrChildren<TComponent>(go, includeInactive);
		return ArrayUtil.ToArray<TComponent>(ArrayUtil.Where<TComponent>(components, predicate));
	}

	public static TComponent GetComponentWhere<TComponent>(this GameObject go, Func<TComponent, bool> predicate, bool includeInactive = false) where TComponent : Component
	{
		TComponent[] components = GetComponentsInSelfOrChildren<TComponent>(go, includeInactive);
		// Returns the first matching component in search order, or null when nothing matches.
		return System.Linq.Enumerable.FirstOrDefault<TComponent>(ArrayUtil.Where<TComponent>(components, predicate));
	}

	public static TComponent GetComponentInSelfOrChildren<TComponent>(this GameObject go, bool includeInactive = false) where TComponent : Component
	{
		TComponent component = go.GetComponent<TComponent>();
		// GetComponent on self ignores active state, and includeInactive only matters for the
		// fallback search.
		return component ? component : go.GetComponentInChildren<TComponent>(includeInactive);
	}

	public static TComponent[] GetComponentsInSelfOrChildren<TComponent>(this GameObject go, bool includeInactive = false) where TComponent : Component
	{
		return go.GetComponentsInChildren<TComponent>(includeInactive);
	}

	public static TComponent GetComponent<TComponent>(this GameObject go, string name, bool includeInactive = false) where TComponent : Component
	{
		TComponent[] components = GetComponentsInSelfOrChildren<TComponent>(go, includeInactive);
		foreach (TComponent component in components)
		{
			// component.name is the name of the component's GameObject, so this finds the first
			// object named exactly name, case-sensitively, in self-then-children order.
			if (component.name == name)
			{
				return component;
			}
		}

		return null;
	}

	public static TComponent DoOnComponent<TComponent>(this GameObject go, string name, Action<TComponent> doit) where TComponent : Component
	{
		// Uses the default includeInactive of false, so components on inactive objects are not
		// found.
		TComponent component = go.GetComponent<TComponent>(name);
		if (component)
		{
			doit(component);
		}
		else
		{
			// On a miss the error is logged and null is returned, so callers still need to check
			// the result.
			Debug.LogError("could not find<" + typeof(TComponent) + "> with name<" + name + ">");
		}
		
		return component;
	}

	static string GetString(this GameObject go, int depth = 0)
	{
		// One dash per level of depth. For example, root A with child B and grandchild C gives
		// "A", "-B" and "--C" on separate lines.
		string s = new string('-', depth) + go.name + "\n";

		foreach (Transform child in go.transform)
		{
			s += child.gameObject.GetString(depth + 1);
		}

		return s;
	}

	public static GameObject Search(this GameObject target, string name)
	{
		Transform transform = target.transform.Search(name);
		if (transform != null)
		{
			return transform.gameObject;
		}

		return null;
	}

	/// <summary>
	/// As Search, with a warning when nothing is found and logIfMissing is set.
	/// </summary>
	public static GameObject Search(this GameObject target, string name, bool logIfMissing)
	{
		GameObject found = target.Search(name);
		if (found == null && logIfMissing)
		{
			Debug.LogWarning("Search: no " + name + " under " + target.name);
		}

		return found;
	}

	public static TComponent Search<TComponent>(this GameObject target, string name) where TComponent : Component
	{
		return target.transform.Search<TComponent>(name);
	}

	public static Text SetTextOnComponent(this GameObject go, string goName, string text) { return go.DoOnComponent<Text>(goName, (t) => t.text = text); }
	/// <summary>
	/// AddListener stacks listeners, so calling this twice for the same button runs the action
	/// twice per click.
	/// </summary>
	public static Button SetCallbackOnComponent(this GameObject go, string goName, UnityEngine.Events.UnityAction action) { return go.DoOnComponent<Button>(goName, (b) => b.onClick.AddListener(action)); }
	public static Image SetImageOnComponent(this GameObject go, string goName, Sprite image) { return go.DoOnComponent<Image>(goName, (i) => i.sprite = image); }
	public static Image SetFillOnComponent(this GameObject go, string goName, float fill) { return go.DoOnComponent<Image>(goName, (i) => i.fillAmount = fill); }

	public static GameObject AddMenu(this GameObject parent, string prefabName)
	{
		// A null or destroyed parent returns null without calling UIUtils.
		if (parent) { return UIUtils.AddMenuItem(parent.gameObject, prefabName); }
		return null;
	}

	public static Text AddTextMenu(this GameObject go, string goName, string text)
	{
		GameObject menuItem = go.AddMenu(goName);
		if (menuItem)
		{
			// Sets the first Text found on the new item or its children, and returns null if
			// either the item or a Text is missing.
			Text t = menuItem.GetComponentInSelfOrChildren<Text>();
			if (t)
			{
				t.text = text;
				return t;
			}
		}

		return null;
	}
}
