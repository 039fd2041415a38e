// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe: a curve of keys evaluated with cubic
// Hermite interpolation using the keys' tangents (infinite tangent = step); a key made without tangents
// (Keyframe(time, value)) takes the slope of the segment, so such a segment is linear.
// Outside the keys the curve holds the first/last value (the engine's default clamp wrap mode).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		float m_Time, m_Value, m_InTangent, m_OutTangent;
		[NonSerialized] bool m_NoTangents;

		/// <summary>
		/// A key built with this constructor is evaluated with the slope of its segment in this
		/// stub. Unity gives it zero in and out tangents, so there a segment between two such keys
		/// eases in and out instead of being linear.
		/// </summary>
		public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; m_NoTangents = true; }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{ m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; m_NoTangents = false; }

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; m_NoTangents = false; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; m_NoTangents = false; } }
		internal bool HasTangents { get { return !m_NoTangents; } }
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public AnimationCurve() { m_Keys = new Keyframe[0]; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0) return 0f;
			if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 0;
			while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
			Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			float slope = (k1.value - k0.value) / dt;
			float m0 = k0.HasTangents ? k0.outTangent : slope;
			float m1 = k1.HasTangents ? k1.inTangent : slope;
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t, h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
