/*
 * Shows a draggable window listing up to 100 loaded objects of a given type whose names contain a
 * typed filter. Each listed object has an Edit button that opens a Windowizer on it. While the
 * Windowizer is open, it replaces the list; when it closes, the list returns. The X button only
 * sets IsDead for the owner to act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScriptableObjectMenu
{
	public bool IsDead;
	Rect windowRect = new Rect(20, 20, 250, 400);
	Vector2 scrollViewPos;
	UnityEngine.Object[] objects;
	string filter = string.Empty;
	string lastFilter = string.Empty;
	Windowizer windowizer;
	/// <summary>
	/// Filter changes are debounced: this timer restarts on each edit, and dirty marks a rebuild as
	/// pending.
	/// </summary>
	float timeSinceChange = 0;
	bool dirty = false;
	System.Type typeFilter;
	List<UnityEngine.Object> filteredObjects = new List<UnityEngine.Object>();

	public ScriptableObjectMenu(System.Type typeFilter = null)
	{
		if (typeFilter == null)
		{
			typeFilter = typeof (UnityEngine.Object); 
		}
		this.typeFilter = typeFilter;

		timeSinceChange = 0;
		// Marking the list dirty here makes the first listing appear about one second after
		// construction.
		dirty = true;
	}

	void RefreshFilteredObjects()
	{
		if (typeFilter != null)
		{
			objects = Resources.FindObjectsOfTypeAll(typeFilter);
		}

		objects = objects.Where(o => o != null).ToArray();

		// The match is a case-insensitive substring test, so an empty filter keeps every object
		// before the cap of 100.
		filteredObjects = objects.Where(o => o.name.ToLower().Contains(filter.ToLower())).ToList();
		
		filteredObjects = filteredObjects.Take(100).ToList();
	}

	public void Update()
	{
		timeSinceChange += Time.deltaTime;

		if (lastFilter != filter)
		{
			timeSinceChange = 0;
			dirty = true;
			lastFilter = filter;
		}

		// For example, edits at 3.0s and 3.4s cause a single rebuild, at the first Update after
		// about 4.4s.
		if (dirty && timeSinceChange > 1.0f)
		{
			dirty = false;
			RefreshFilteredObjects();
		}
	}

	public void OnGUI()
	{
		if (windowizer != null)
		{
			windowizer.OnGUI();
			if (windowizer.IsDead)
			{
				windowizer = null;
			}
		}
		else
		{
			windowRect = GUILayout.Window(0, windowRect, WindowFunction, "ScriptableObjects");
		}
	}
	void WindowFunction(int window)
	{
		GUILayout.BeginVertical("box");

		filter = GUILayout.TextArea(filter);

		scrollViewPos = GUILayout.BeginScrollView(scrollViewPos);

		foreach(var o in filteredObjects)
		{
			GUILayout.BeginHorizontal();

			string typeString = o.GetType().FullName.Replace("UnityEngine.", string.Empty);

			if (o != null)
			{
				GUILayout.Label(o.name + "." + typeString);
				if (GUILayout.Button("Edit"))
				{
					windowizer = new Windowizer(o, o.name);
				}
			}
			else
			{
				GUILayout.Label("object destroyed");				
			}

			GUILayout.EndHorizontal();
		}

		GUILayout.EndScrollView();

		if (GUILayout.Button("X"))
		{
			IsDead = true;
		}

		GUILayout.EndVertical();

		GUI.DragWindow();
	}
}
