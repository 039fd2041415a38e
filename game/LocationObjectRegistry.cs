using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps placed objects by the type they were added under, answers "what is near this point", and
/// tells listeners when objects of the type they listen to are added or removed.
/// </summary>
public class LocationObjectRegistry
{
	private static LocationObjectRegistry mInstance;

	private readonly Dictionary<Type, List<ILocatable>> objects = new Dictionary<Type, List<ILocatable>>();
	private readonly Dictionary<Type, List<ILocatableListener>> listeners = new Dictionary<Type, List<ILocatableListener>>();

	public static LocationObjectRegistry Instance()
	{
		if (mInstance == null)
		{
			mInstance = new LocationObjectRegistry();
		}
		return mInstance;
	}

	/// <summary>
	/// Adding the same object twice under one type keeps one entry.
	/// </summary>
	public void Add<T>(T obj) where T : class, ILocatable
	{
		List<ILocatable> list = ListFor(objects, typeof(T));
		if (!list.Contains(obj))
		{
			list.Add(obj);
			NotifyListeners(obj);
		}
	}

	public void Remove<T>(T obj) where T : class, ILocatable
	{
		List<ILocatable> list;
		if (objects.TryGetValue(typeof(T), out list) && list.Remove(obj))
		{
			NotifyListeners(obj);
		}
	}

	/// <summary>
	/// The listener hears of every added or removed object that is a T.
	/// </summary>
	public void AddListener<T>(ILocatableListener listener) where T : class, ILocatable
	{
		List<ILocatableListener> list = ListFor(listeners, typeof(T));
		if (!list.Contains(listener))
		{
			list.Add(listener);
		}
	}

	public void RemoveListener<T>(ILocatableListener listener) where T : class, ILocatable
	{
		List<ILocatableListener> list;
		if (listeners.TryGetValue(typeof(T), out list))
		{
			list.Remove(listener);
		}
	}

	/// <summary>
	/// Every registered T whose position lies within radius of position, measured on the ground
	/// (x and z), in the order they were added.
	/// </summary>
	public List<T> GetAtPosition<T>(Vector3 position, float radius) where T : class, ILocatable
	{
		List<T> result = new List<T>();
		foreach (T obj in GetAll<T>())
		{
			if (MathUtil.DistanceXZ(obj.Position, position) <= radius)
			{
				result.Add(obj);
			}
		}
		return result;
	}

	/// <summary>
	/// Every registered object that is a T, whatever type it was added under, each once.
	/// </summary>
	public List<T> GetAll<T>() where T : class, ILocatable
	{
		List<T> result = new List<T>();
		foreach (List<ILocatable> list in objects.Values)
		{
			foreach (ILocatable obj in list)
			{
				T t = obj as T;
				if (t != null && !result.Contains(t))
				{
					result.Add(t);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Listeners for a type the changed object is are told OnExternalChange; those that are themselves
	/// placed and have the object within their reach also get OnChange. The object is never told
	/// about itself.
	/// </summary>
	private void NotifyListeners(ILocatable changed)
	{
		List<ILocatableListener> toTell = new List<ILocatableListener>();
		foreach (KeyValuePair<Type, List<ILocatableListener>> pair in listeners)
		{
			if (!pair.Key.IsInstanceOfType(changed))
			{
				continue;
			}
			foreach (ILocatableListener listener in pair.Value)
			{
				if (!ReferenceEquals(listener, changed) && !toTell.Contains(listener))
				{
					toTell.Add(listener);
				}
			}
		}

		foreach (ILocatableListener listener in toTell)
		{
			listener.OnExternalChange(changed);
			ILocatable placed = listener as ILocatable;
			if (placed != null && MathUtil.DistanceXZ(placed.Position, changed.Position) <= placed.Radius)
			{
				listener.OnChange();
			}
		}
	}

	private static List<TItem> ListFor<TItem>(Dictionary<Type, List<TItem>> dictionary, Type type)
	{
		List<TItem> list;
		if (!dictionary.TryGetValue(type, out list))
		{
			list = new List<TItem>();
			dictionary[type] = list;
		}
		return list;
	}
}
