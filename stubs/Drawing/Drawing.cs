// Stand-in for the "Drawing" debug-draw helpers (text labels, arrows and circles drawn for
// debugging): there is no screen here, so every call draws nothing.
using UnityEngine;

namespace Drawing
{
	public static class OnGUI
	{
		public static void DrawText3d(Vector3 worldPosition, string text, Color? color) { }
		public static void DrawText2d(Vector2 screenPosition, string text, Color? color) { }
	}

	public static class DrawArrow
	{
		public static void ForDebug(Vector3 position, Vector3 direction, Color color, float arrowHeadLength, float arrowHeadAngle) { }
	}

	public static class DrawCircle
	{
		public static void ForDebug(Vector3 center, float radius, Color color, float duration, bool depthTest, bool horizontal) { }
	}
}
