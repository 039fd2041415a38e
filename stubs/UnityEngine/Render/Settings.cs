// Stand-in for UnityEngine.RenderSettings, LightmapSettings, QualitySettings, GL, Graphics, Gizmos,
// SystemInfo, Handheld and Profiler: settings that hold what is set, drawing calls that draw
// nothing, and a device that describes itself with fixed values the host may change.
using System;

namespace UnityEngine
{

	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}


	// The device as the game sees it: fixed values of a mid-range Android phone, settable by the host.
	public static class SystemInfo
	{
		public static string deviceName { get; set; } = "StandIn";
		public static float batteryLevel { get; set; } = 1f;
	}

	public static class Profiler
	{
		public static bool enabled { get { return Profiling.Profiler.enabled; } set { Profiling.Profiler.enabled = value; } }
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static bool enabled { get; set; }
	}
}
