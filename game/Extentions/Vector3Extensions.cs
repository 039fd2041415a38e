using UnityEngine;

namespace Extentions
{
	public static class Vector3Extensions
	{
		//ベクトル3のyを０にしたベクトル（Vector3 v = Vector3.up.GetXZ() ==> Vector3 v = new Vector3(Vector3.up.x, 0, Vector3.up.z）
		public static Vector3 GetXZ(this Vector3 v)
		{
			// v is a copy, so the caller's vector keeps its y.
			v.y = 0;
			return v;
		}

	}
}
