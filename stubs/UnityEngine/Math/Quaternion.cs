// Stand-in for UnityEngine.Quaternion: the engine's rotation value type, with the same formulas
// (Euler angles applied Z, then X, then Y; eulerAngles in 0..360; left-handed LookRotation).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		public const float kEpsilon = 1e-6f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x = rotation.x * 2f, y = rotation.y * 2f, z = rotation.z * 2f;
			float xx = rotation.x * x, yy = rotation.y * y, zz = rotation.z * z;
			float xy = rotation.x * y, xz = rotation.x * z, yz = rotation.y * z;
			float wx = rotation.w * x, wy = rotation.w * y, wz = rotation.w * z;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Normalize(Quaternion q)
		{
			float mag = MathF.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon) return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float n = Dot(rotation, rotation);
			if (n < Mathf.Epsilon) return identity;
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f, hy = y * Mathf.Deg2Rad * 0.5f, hz = z * Mathf.Deg2Rad * 0.5f;
			float sx = MathF.Sin(hx), cx = MathF.Cos(hx);
			float sy = MathF.Sin(hy), cy = MathF.Cos(hy);
			float sz = MathF.Sin(hz), cz = MathF.Cos(hz);
			// Rotation about Y * about X * about Z.
			return new Quaternion(
				cy * sx * cz + sy * cx * sz,
				sy * cx * cz - cy * sx * sz,
				cy * cx * sz - sy * sx * cz,
				cy * cx * cz + sy * sx * sz);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalize(this);
				float m12 = 2f * (q.y * q.z - q.w * q.x);
				float ex, ey, ez;
				if (MathF.Abs(m12) < 0.999999f)
				{
					ex = MathF.Asin(-m12);
					ey = MathF.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
					ez = MathF.Atan2(2f * (q.x * q.y + q.w * q.z), 1f - 2f * (q.x * q.x + q.z * q.z));
				}
				else
				{
					// Gimbal lock: X is +-90 degrees, put all of the remaining turn in Y.
					ex = m12 < 0f ? MathF.PI * 0.5f : -MathF.PI * 0.5f;
					ey = MathF.Atan2(-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
					ez = 0f;
				}
				return new Vector3(Wrap360(ex * Mathf.Rad2Deg), Wrap360(ey * Mathf.Rad2Deg), Wrap360(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}
		static float Wrap360(float a)
		{
			a %= 360f;
			if (a < 0f) a += 360f;
			return a >= 360f ? 0f : a + 0f;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag < Vector3.kEpsilon) return identity;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = MathF.Sin(half) / mag;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 from = fromDirection.normalized, to = toDirection.normalized;
			if (from == Vector3.zero || to == Vector3.zero) return identity;
			float d = Vector3.Dot(from, to);
			if (d >= 1f - kEpsilon) return identity;
			if (d <= -1f + kEpsilon)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, from);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, from);
				return AngleAxis(180f, axis.normalized);
			}
			Vector3 c = Vector3.Cross(from, to);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			// A zero or near-zero forward gives identity silently in this stub. Unity also returns
			// identity but logs a "Look rotation viewing vector is zero" message.
			if (forward.sqrMagnitude < Vector3.kEpsilon * Vector3.kEpsilon) return identity;
			Vector3 zAxis = forward.normalized;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			if (xAxis.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward, zAxis);
			xAxis = xAxis.normalized;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return FromBasis(xAxis, yAxis, zAxis);
		}

		// Quaternion of the rotation matrix whose columns are the orthonormal axes x, y, z.
		internal static Quaternion FromBasis(Vector3 x, Vector3 y, Vector3 z)
		{
			float m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = MathF.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return SlerpUnclamped(a, b, Mathf.Clamp01(t)); }
		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float cos = Dot(a, b);
			if (cos < 0f) { cos = -cos; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			float k0, k1;
			if (cos > 0.9995f) { k0 = 1f - t; k1 = t; }
			else
			{
				float theta = MathF.Acos(cos), sin = MathF.Sin(theta);
				k0 = MathF.Sin((1f - t) * theta) / sin;
				k1 = MathF.Sin(t * theta) / sin;
			}
			return Normalize(new Quaternion(k0 * a.x + k1 * b.x, k0 * a.y + k1 * b.y, k0 * a.z + k1 * b.z, k0 * a.w + k1 * b.w));
		}
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
		public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float k1 = Dot(a, b) < 0f ? -t : t, k0 = 1f - t;
			return Normalize(new Quaternion(k0 * a.x + k1 * b.x, k0 * a.y + k1 * b.y, k0 * a.z + k1 * b.z, k0 * a.w + k1 * b.w));
		}

		/// <summary>
		/// This compares components with ==, so NaN never matches here, while Unity's
		/// Quaternion.Equals uses float.Equals. This stub also has no == operator, which in Unity
		/// is approximate and is based on the dot product of the two rotations.
		/// </summary>
		public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }
		public override bool Equals(object other) { return other is Quaternion q && Equals(q); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return ToString("F1"); }
		public string ToString(string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return string.Format(c, "({0}, {1}, {2}, {3})", x.ToString(format, c), y.ToString(format, c), z.ToString(format, c), w.ToString(format, c));
		}
	}
}
