// Stand-in for UnityEngine.RectTransform and RectTransformUtility: the UI transform (anchors,
// pivot, sizeDelta) with the engine's formulas. rect is computed live from the parent's rect and
// the anchors; anchoredPosition is read from and written to localPosition relative to the anchor
// reference point in the parent's rect (for default centred anchors they are equal). Unlike the
// engine, a parent's resize or SetParent(p, false) does not re-place the children: localPosition
// is the state kept. RectTransformUtility converts screen points with a plain ray cast onto the
// rectangle's plane; a null camera means screen space = world space (overlay canvas).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public RectTransform() { }

		Rect ParentRect { get { return parent is RectTransform p ? p.rect : Rect.zero; } }

		// Where the pivot sits in the parent's space when anchoredPosition is zero.
		Vector2 AnchorReference
		{
			get
			{
				var pr = ParentRect;
				var a = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
				return pr.min + Vector2.Scale(pr.size, a);
			}
		}

		public Rect rect
		{
			get
			{
				var ps = ParentRect.size;
				var size = Vector2.Scale(ps, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 anchoredPosition
		{
			get { var lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference; }
			set { var r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
		}

		// Changing anchors or pivot keeps anchoredPosition and sizeDelta, as the engine does.
		public Vector2 anchorMin { get { return m_AnchorMin; } set { var a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { var a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
		public Vector2 pivot { get { return m_Pivot; } set { var a = anchoredPosition; m_Pivot = value; anchoredPosition = a; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4) { Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements."); return; }
			var r = rect;
			fourCornersArray[0] = new Vector3(r.x, r.y, 0f);
			fourCornersArray[1] = new Vector3(r.x, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.y, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4) { Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements."); return; }
			GetLocalCorners(fourCornersArray);
			var m = localToWorldMatrix;
			for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint(fourCornersArray[i]);
		}

		internal void Drive(Vector2 anchor, Vector2 pivotValue, Vector2 size)
		{
			m_AnchorMin = m_AnchorMax = anchor;
			m_Pivot = pivotValue;
			m_SizeDelta = size;
		}
	}

	public static class RectTransformUtility
	{
		public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
		{
			if (cam != null) return cam.ScreenPointToRay(screenPos);
			return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			var ray = ScreenPointToRay(cam, screenPoint);
			var plane = new Plane(rect.rotation * Vector3.back, rect.position);
			if (!plane.Raycast(ray, out float distance)) return false;
			worldPoint = ray.GetPoint(distance);
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return rect != null && ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			var p = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(p.x, p.y);
		}
	}
}
