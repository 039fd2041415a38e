// Stand-in for UnityEngine.RenderSettings, Graphics, Gizmos, SystemInfo and Profiler: a setting
// that holds what is set, drawing calls that draw nothing (the meshes Graphics.DrawMesh is given
// are listed for the frame, for the host to show), and a device that describes itself with fixed
// values the host may change.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color ambientLight { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static Light sun { get; set; }
	}

	public static class Graphics
	{
		static readonly List<KeyValuePair<Mesh, Matrix4x4>> drawn = new List<KeyValuePair<Mesh, Matrix4x4>>();

		/// <summary>The meshes drawn this frame, each with where it is drawn.</summary>
		public static IReadOnlyList<KeyValuePair<Mesh, Matrix4x4>> Drawn { get { return drawn; } }
		internal static void BeginFrame() { drawn.Clear(); }

		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { drawn.Add(new KeyValuePair<Mesh, Matrix4x4>(mesh, matrix)); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	// The device as the game sees it: fixed values, settable by the host.
	public static class SystemInfo
	{
		public static string deviceName { get; set; } = "StandIn";
		public static string deviceUniqueIdentifier { get; set; } = "stand-in-device";
		public static float batteryLevel { get; set; } = 1f;
	}

	public static class Profiler
	{
		public static bool enabled { get; set; }
	}
}
