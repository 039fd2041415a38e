// Stand-in for UnityEngine.Matrix4x4: the engine's 4x4 transform matrix, column-major (fields mRowCol,
// stored column by column), indexer [row, col], with the same formulas (TRS, inverse, OpenGL-style Perspective).
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}
		public float this[int index]
		{
			get { if ((uint)index > 15u) throw new IndexOutOfRangeException("Invalid matrix index!"); return Unsafe.Add(ref m00, index); }
			set { if ((uint)index > 15u) throw new IndexOutOfRangeException("Invalid matrix index!"); Unsafe.Add(ref m00, index) = value; }
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }
		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; } }

		public Vector4 GetColumn(int index) { return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]); }

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 res = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					res[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
			return res;
		}
		public static Vector4 operator *(Matrix4x4 lhs, Vector4 v)
		{
			return new Vector4(
				lhs.m00 * v.x + lhs.m01 * v.y + lhs.m02 * v.z + lhs.m03 * v.w,
				lhs.m10 * v.x + lhs.m11 * v.y + lhs.m12 * v.z + lhs.m13 * v.w,
				lhs.m20 * v.x + lhs.m21 * v.y + lhs.m22 * v.z + lhs.m23 * v.w,
				lhs.m30 * v.x + lhs.m31 * v.y + lhs.m32 * v.z + lhs.m33 * v.w);
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			float x = m00 * p.x + m01 * p.y + m02 * p.z + m03;
			float y = m10 * p.x + m11 * p.y + m12 * p.z + m13;
			float z = m20 * p.x + m21 * p.y + m22 * p.z + m23;
			float w = 1f / (m30 * p.x + m31 * p.y + m32 * p.z + m33);
			return new Vector3(x * w, y * w, z * w);
		}
		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public static Matrix4x4 Scale(Vector3 v) { return new Matrix4x4 { m00 = v.x, m11 = v.y, m22 = v.z, m33 = 1f }; }
		public static Matrix4x4 Rotate(Quaternion q)
		{
			float x = q.x * 2f, y = q.y * 2f, z = q.z * 2f;
			float xx = q.x * x, yy = q.y * y, zz = q.z * z;
			float xy = q.x * y, xz = q.x * z, yz = q.y * z;
			float wx = q.w * x, wy = q.w * y, wz = q.w * z;
			Matrix4x4 m;
			m.m00 = 1f - (yy + zz); m.m10 = xy + wz; m.m20 = xz - wy; m.m30 = 0f;
			m.m01 = xy - wz; m.m11 = 1f - (xx + zz); m.m21 = yz + wx; m.m31 = 0f;
			m.m02 = xz + wy; m.m12 = yz - wx; m.m22 = 1f - (xx + yy); m.m32 = 0f;
			m.m03 = 0f; m.m13 = 0f; m.m23 = 0f; m.m33 = 1f;
			return m;
		}
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = Rotate(q);
			m.m00 *= s.x; m.m10 *= s.x; m.m20 *= s.x;
			m.m01 *= s.y; m.m11 *= s.y; m.m21 *= s.y;
			m.m02 *= s.z; m.m12 *= s.z; m.m22 *= s.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			return m;
		}

		public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
		{
			float cotangent = 1f / MathF.Tan(fov * Mathf.Deg2Rad * 0.5f);
			float deltaZ = zNear - zFar;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = cotangent / aspect;
			m.m11 = cotangent;
			m.m22 = (zFar + zNear) / deltaZ;
			m.m23 = 2f * zNear * zFar / deltaZ;
			m.m32 = -1f;
			return m;
		}

		public Matrix4x4 transpose
		{
			get
			{
				Matrix4x4 t = new Matrix4x4();
				for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) t[c, r] = this[r, c];
				return t;
			}
		}

		// General inverse by cofactors; the zero matrix when not invertible, as the engine does.
		public Matrix4x4 inverse
		{
			get
			{
				float a2323 = m22 * m33 - m23 * m32, a1323 = m21 * m33 - m23 * m31, a1223 = m21 * m32 - m22 * m31;
				float a0323 = m20 * m33 - m23 * m30, a0223 = m20 * m32 - m22 * m30, a0123 = m20 * m31 - m21 * m30;
				float a2313 = m12 * m33 - m13 * m32, a1313 = m11 * m33 - m13 * m31, a1213 = m11 * m32 - m12 * m31;
				float a2312 = m12 * m23 - m13 * m22, a1312 = m11 * m23 - m13 * m21, a1212 = m11 * m22 - m12 * m21;
				float a0313 = m10 * m33 - m13 * m30, a0213 = m10 * m32 - m12 * m30, a0312 = m10 * m23 - m13 * m20;
				float a0212 = m10 * m22 - m12 * m20, a0113 = m10 * m31 - m11 * m30, a0112 = m10 * m21 - m11 * m20;
				float det = m00 * (m11 * a2323 - m12 * a1323 + m13 * a1223) - m01 * (m10 * a2323 - m12 * a0323 + m13 * a0223)
					+ m02 * (m10 * a1323 - m11 * a0323 + m13 * a0123) - m03 * (m10 * a1223 - m11 * a0223 + m12 * a0123);
				if (det == 0f || float.IsNaN(det) || float.IsInfinity(det)) return zero;
				det = 1f / det;
				Matrix4x4 r;
				r.m00 = det * (m11 * a2323 - m12 * a1323 + m13 * a1223);
				r.m01 = det * -(m01 * a2323 - m02 * a1323 + m03 * a1223);
				r.m02 = det * (m01 * a2313 - m02 * a1313 + m03 * a1213);
				r.m03 = det * -(m01 * a2312 - m02 * a1312 + m03 * a1212);
				r.m10 = det * -(m10 * a2323 - m12 * a0323 + m13 * a0223);
				r.m11 = det * (m00 * a2323 - m02 * a0323 + m03 * a0223);
				r.m12 = det * -(m00 * a2313 - m02 * a0313 + m03 * a0213);
				r.m13 = det * (m00 * a2312 - m02 * a0312 + m03 * a0212);
				r.m20 = det * (m10 * a1323 - m11 * a0323 + m13 * a0123);
				r.m21 = det * -(m00 * a1323 - m01 * a0323 + m03 * a0123);
				r.m22 = det * (m00 * a1313 - m01 * a0313 + m03 * a0113);
				r.m23 = det * -(m00 * a1312 - m01 * a0312 + m03 * a0112);
				r.m30 = det * -(m10 * a1223 - m11 * a0223 + m12 * a0123);
				r.m31 = det * (m00 * a1223 - m01 * a0223 + m02 * a0123);
				r.m32 = det * -(m00 * a1213 - m01 * a0213 + m02 * a0113);
				r.m33 = det * (m00 * a1212 - m01 * a0212 + m02 * a0112);
				return r;
			}
		}

		/// <summary>
		/// This stub has no == or != operators, unlike Unity's Matrix4x4, whose == compares the
		/// four columns with the approximate Vector4 ==. Here only this exact, element-by-element
		/// Equals is available.
		/// </summary>
		public bool Equals(Matrix4x4 other)
		{
			for (int i = 0; i < 16; i++) if (!this[i].Equals(other[i])) return false;
			return true;
		}
		public override bool Equals(object other) { return other is Matrix4x4 m && Equals(m); }
		public override int GetHashCode()
		{
			return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
		}
		public override string ToString() { return ToString("F5"); }
		public string ToString(string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			var sb = new System.Text.StringBuilder();
			for (int r = 0; r < 4; r++)
				sb.Append(this[r, 0].ToString(format, c)).Append('\t').Append(this[r, 1].ToString(format, c)).Append('\t')
				  .Append(this[r, 2].ToString(format, c)).Append('\t').Append(this[r, 3].ToString(format, c)).Append('\n');
			return sb.ToString();
		}
	}
}
