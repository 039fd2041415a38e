/*
 * Caches a scene scan for objects of type T and rescans when a cached entry has been destroyed.
 * Objects created later appear only after Refresh.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Diagnostics;

public class ObjectManager<T> where T : UnityEngine.Object {
	private T[] objects = new T[0];
	
	public ObjectManager() {
		Refresh();
	}
	
	public void Refresh() {
		objects = GameObject.FindObjectsOfType<T>();
	}
	
	public T[] Objects {
		get {
			for (int i = 0; i < objects.Length; ++i) {
				// Destroyed Unity objects compare equal to null, which triggers the rescan.
				if (objects[i] == null) {
					Refresh();
					break;
				}
			}
			return objects;
		}
	}
	
	/// <summary>
	/// Calls are compiled in only when OBJECT_MANAGER is defined.
	/// </summary>
	[Conditional("OBJECT_MANAGER")]
	void Log(string s) {
		UnityEngine.Debug.Log(s + ":" + string.Join(" - ", objects.Select(o => o != null ? o.name : "null").ToArray()));
	}	
}
