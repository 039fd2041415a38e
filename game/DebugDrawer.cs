using UnityEngine;
using System.Collections.Generic;
using Drawing;
using System.Diagnostics;

/// <summary>
/// Text requests are collected during the frame and drawn by OnGUIDraw. The lists are cleared on
/// Repaint because OnGUI runs several times per frame, and text must survive until it is painted
/// (while the profiler is on nothing is painted, and they are cleared at once).
/// </summary>
public class DebugDrawer : MonoBehaviour
{
	static DebugDrawer mInstance;

	int consoleCount = 0;

	class DrawTextInfo
	{
		public Vector3 pos;
		public string text;
		public Color? color;

		public override string ToString()
		{
			return pos + " - " + text;
		}
	}

	List<DrawTextInfo> drawTextInfo = new List<DrawTextInfo>();
	List<DrawTextInfo> draw2dTextInfo = new List<DrawTextInfo>();

	public static DebugDrawer Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<DebugDrawer>();

				if (mInstance == null)
				{
					GameObject go = new GameObject("DebugDrawer");
					mInstance = go.AddComponent<DebugDrawer>();
				}
			}

			return mInstance;
		}
	}

	public void DrawText3d(Vector3 pos, string text, Color? color = null)
	{
		drawTextInfo.Add(new DrawTextInfo() { pos = pos, text = text, color = color });
	}
	public void DrawToDebugConsole(string text)
	{
		consoleCount++;
		// Console lines stack 12 px apart from y=12: the third call in a frame draws at (10, 36).
		draw2dTextInfo.Add(new DrawTextInfo() { pos = new Vector2(10, 12 * consoleCount), text = text, color = null });
	}

	public void OnGUI()
	{
	}

	/// <summary>
	/// Calls to this method are removed when DEBUG is not defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	public void OnGUIDraw()
	{
		if (Profiler.enabled){
			// Nothing is drawn while profiling, so the queued text is dropped at once.
			consoleCount = 0;
			drawTextInfo.Clear();
			draw2dTextInfo.Clear();
			return;
		}

		foreach (var info in drawTextInfo)
		{
			Drawing.OnGUI.DrawText3d(info.pos, info.text, info.color);
		}

		foreach (var info in draw2dTextInfo)
		{
			Vector2 pos = info.pos;
			// A black copy one pixel down-right acts as a shadow.
			Drawing.OnGUI.DrawText2d(pos + new Vector2(1,1), info.text, Color.black);
			Drawing.OnGUI.DrawText2d(pos, info.text, info.color);
		}

		if (Event.current.type == EventType.Repaint)
		{	
			consoleCount = 0;
			drawTextInfo.Clear();
			draw2dTextInfo.Clear();
		}
	}
}
