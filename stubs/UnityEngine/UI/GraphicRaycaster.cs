// Stand-in for UnityEngine.UI.GraphicRaycaster. It hit-tests the Graphics of its screen-space
// canvas with a plain screen-space computation (the point inside the element's rectangle, active
// and enabled, facing the screen), the last drawn (deepest in hierarchy order) first, as the engine
// does.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		Canvas canvas { get { return GetComponent<Canvas>(); } }

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var c = canvas;
			if (c == null) return;
			c.rootCanvas.Drive();
			Vector2 pos = eventData.position;
			if (pos.x < 0f || pos.x > Screen.width || pos.y < 0f || pos.y > Screen.height) return;

			var graphics = c.GetComponentsInChildren<Graphic>();
			var hits = new List<KeyValuePair<Graphic, int>>();
			for (int depth = 0; depth < graphics.Length; depth++)
			{
				var g = graphics[depth];
				if (!g.isActiveAndEnabled || g.canvas != c) continue;
				if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, pos, null)) continue;
				if (g.Raycast(pos, null)) hits.Add(new KeyValuePair<Graphic, int>(g, depth));
			}
			hits.Sort((a, b) => b.Value.CompareTo(a.Value));

			foreach (var hit in hits)
			{
				var t = hit.Key.transform;
				// A graphic turned away from the screen is not hit.
				if (Vector3.Dot(Vector3.forward, t.forward) <= 0f) continue;
				resultAppendList.Add(new RaycastResult
				{
					gameObject = hit.Key.gameObject, distance = 0f, index = resultAppendList.Count, depth = hit.Value,
					worldPosition = new Vector3(pos.x, pos.y, -100f),
				});
			}
		}
	}
}
