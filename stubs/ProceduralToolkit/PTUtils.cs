// Stand-in for ProceduralToolkit's PTUtils (the old API): the point on a horizontal circle.
using UnityEngine;

namespace ProceduralToolkit
{
	public static class PTUtils
	{
		/// <summary>
		/// The point at angle radians on the circle of the given radius about the origin in the XZ
		/// plane: angle 0 is +X, and a growing angle turns towards +Z, so a falling angle walks the
		/// circle clockwise seen from above.
		/// </summary>
		public static Vector3 PointOnCircle3(float radius, float angle)
		{
			return new Vector3(radius * Mathf.Cos(angle), 0f, radius * Mathf.Sin(angle));
		}
	}
}
