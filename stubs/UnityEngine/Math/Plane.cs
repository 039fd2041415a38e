// Stand-in for UnityEngine.Plane: the engine's infinite plane (unit normal and signed distance from the origin,
// points p on it satisfy Dot(normal, p) + distance == 0) and the engine's Raycast.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Plane
	{
		Vector3 m_Normal;
		float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }

		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }

		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
			enter = ndot / vdot;
			return enter > 0f;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(normal:{0}, distance:{1:F1})", m_Normal, m_Distance);
		}
	}
}
