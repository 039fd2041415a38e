// Stand-in for UnityEngine.Canvas and CanvasRenderer: the UI root and the per-element renderer,
// drawing nothing. A root Canvas is a screen-space overlay and drives its RectTransform as the
// engine does (sized to the screen and centred on it, so world = screen pixels). Having no
// per-frame hook, it does so when the UI asks (raycasts, a UI component's OnEnable). A
// CanvasRenderer takes an alpha and keeps nothing, as nothing reads it back.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public sealed class Canvas : Behaviour
	{
		static Canvas ParentCanvas(Transform from)
		{
			for (var t = from; t != null; t = t.parent)
			{
				var c = t.GetComponent<Canvas>();
				if (c != null && c.enabled) return c;
			}
			return null;
		}
		internal static Canvas Nearest(Transform from) { return ParentCanvas(from); }

		public bool isRootCanvas { get { return transform == null || ParentCanvas(transform.parent) == null; } }
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (var c = ParentCanvas(transform.parent); c != null; c = ParentCanvas(c.transform.parent)) root = c;
				return root;
			}
		}

		internal static void DriveRootOf(Transform from)
		{
			var c = ParentCanvas(from);
			if (c != null) c.rootCanvas.Drive();
		}

		internal void Drive()
		{
			var rt = transform as RectTransform;
			if (rt == null || !isRootCanvas) return;
			rt.Drive(Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(Screen.width, Screen.height));
			rt.rotation = Quaternion.identity;
			rt.localScale = Vector3.one;
			rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		}
	}

	public sealed class CanvasRenderer : Component
	{
		public void SetAlpha(float alpha) { }
	}
}
