using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the game's menus on the main canvas and keeps them listed until they are closed. It lives
/// on the main canvas prefab.
/// </summary>
public class SystemUIManager : SingletonBehaviour<SystemUIManager>
{
	/// <summary>
	/// The colour of the full-screen background put behind a menu shown with showBG.
	/// </summary>
	public Color backgroundColour = new Color(0f, 0f, 0f, 0.7f);

	class MenuEntry
	{
		public GameObject menu;
		public GameObject background;
		public bool showBG;
		public bool onTop;
		public Action onExit;
		public bool queued;
	}

	/// <summary>
	/// Open and queued menus, in the order they were given.
	/// </summary>
	readonly List<MenuEntry> menus = new List<MenuEntry>();

	/// <summary>
	/// Puts an object (a menu, the hub, a bar) under the main canvas, keeping its local layout.
	/// </summary>
	public void ParentToCanvas(GameObject go)
	{
		go.transform.SetParent(FindObjectOfType<MainCanvas>().transform, false);
	}

	/// <summary>
	/// Shows a menu the caller has instantiated. One with no parent yet goes under the main canvas.
	/// showBG puts a dark background behind it; onTop draws it above its siblings; onExit runs when
	/// it is closed. With allowQueue, a menu given while another is open waits, hidden, until every
	/// open menu has closed. allowLocks is not used here.
	/// </summary>
	public void ShowMenu(GameObject menu, bool showBG = false, bool onTop = true, bool allowLocks = true, Action onExit = null, bool allowQueue = false)
	{
		if (menu.transform.parent == null)
		{
			ParentToCanvas(menu);
		}
		var entry = new MenuEntry { menu = menu, showBG = showBG, onTop = onTop, onExit = onExit };
		menus.Add(entry);
		// Menus destroyed by other code no longer count as open.
		menus.RemoveAll(m => m.menu == null);
		if (allowQueue && menus.Exists(m => m != entry && !m.queued))
		{
			entry.queued = true;
			menu.SetActive(false);
			return;
		}
		Open(entry);
	}

	void Open(MenuEntry entry)
	{
		entry.queued = false;
		Transform t = entry.menu.transform;
		if (entry.onTop)
		{
			t.SetAsLastSibling();
		}
		if (entry.showBG)
		{
			entry.background = new GameObject("BlackBG", typeof(RectTransform), typeof(Image));
			RectTransform rt = (RectTransform)entry.background.transform;
			rt.SetParent(t.parent, false);
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.sizeDelta = Vector2.zero;
			rt.SetSiblingIndex(t.GetSiblingIndex());
			entry.background.GetComponent<Image>().color = backgroundColour;
		}
		entry.menu.SetActive(true);
	}

	/// <summary>
	/// Closes (destroys) the menu and runs its exit action; a menu that is not open or queued is
	/// left alone. When the last open menu closes, the first queued one is shown.
	/// </summary>
	public void CloseMenu(GameObject menu)
	{
		MenuEntry entry = menus.Find(m => ReferenceEquals(m.menu, menu));
		if (entry == null)
		{
			return;
		}
		Close(entry);
		menus.RemoveAll(m => m.menu == null);
		MenuEntry next = menus.Find(m => m.queued);
		if (next != null && !menus.Exists(m => !m.queued))
		{
			Open(next);
		}
	}

	/// <summary>
	/// Closes every open and queued menu, newest first.
	/// </summary>
	public void CloseAllMenus()
	{
		for (int i = menus.Count - 1; i >= 0; i--)
		{
			if (i < menus.Count)
			{
				Close(menus[i]);
			}
		}
	}

	void Close(MenuEntry entry)
	{
		menus.Remove(entry);
		Destroy(entry.menu);
		if (entry.background)
		{
			Destroy(entry.background);
		}
		if (entry.onExit != null)
		{
			entry.onExit();
		}
	}
}
