// Stand-in for UnityEngine.UI.GridLayoutGroup with the engine's defaults (cells from the upper-left
// corner, rows filled left to right, as many columns as fit, no padding): once a frame, after
// Update, its active children are sized to cellSize and placed in the cells, spacing apart.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class GridLayoutGroup : UnityEngine.EventSystems.UIBehaviour
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing = Vector2.zero;

		void LateUpdate()
		{
			var r = ((RectTransform)transform).rect;
			int columns = Mathf.Max(1, Mathf.FloorToInt((r.width + spacing.x) / (cellSize.x + spacing.x))), i = 0;
			foreach (Transform child in transform)
			{
				var cell = child as RectTransform;
				if (cell == null || !child.gameObject.activeSelf) continue;
				cell.sizeDelta = cellSize;
				cell.localPosition = new Vector3(r.xMin + (i % columns + 0.5f) * (cellSize.x + spacing.x) - spacing.x / 2f, r.yMax - (i / columns + 0.5f) * (cellSize.y + spacing.y) + spacing.y / 2f, 0f);
				i++;
			}
		}
	}
}
