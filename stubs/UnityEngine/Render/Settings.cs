// Stand-in for UnityEngine.RenderSettings, LightmapSettings, QualitySettings, GL, Graphics, Gizmos,
// SystemInfo, Handheld and Profiler: settings that hold what is set, drawing calls that draw
// nothing, and a device that describes itself with fixed values the host may change.
using System;

namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; } = 0f;
		public static float fogEndDistance { get; set; } = 300f;
		public static Rendering.AmbientMode ambientMode { get; set; } = Rendering.AmbientMode.Skybox;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Color ambientSkyColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Color ambientEquatorColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Color ambientGroundColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
		public static float reflectionIntensity { get; set; } = 1f;
		public static int reflectionBounces { get; set; } = 1;
		public static float haloStrength { get; set; } = 0.5f;
		public static float flareStrength { get; set; } = 1f;
		public static float flareFadeSpeed { get; set; } = 3f;
		public static Material skybox { get; set; }
		public static Light sun { get; set; }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
		public Texture2D lightmapDir { get; set; }
		public Texture2D lightmapFar { get { return lightmapColor; } set { lightmapColor = value; } }
		public Texture2D lightmapNear { get { return lightmapDir; } set { lightmapDir = value; } }
	}
	public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1 }

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.NonDirectional;
	}

	public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }

	public static class QualitySettings
	{
		static int level = 2;
		public static string[] names { get; set; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static void IncreaseLevel() { SetQualityLevel(level + 1); }
		public static void DecreaseLevel() { SetQualityLevel(level - 1); }
		public static float shadowDistance { get; set; } = 40f;
		public static ShadowQuality shadows { get; set; } = ShadowQuality.HardOnly;
		public static int shadowCascades { get; set; } = 1;
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		public static int pixelLightCount { get; set; } = 1;
		public static float lodBias { get; set; } = 1f;
		public static int maximumLODLevel { get; set; }
		public static int masterTextureLimit { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static bool softParticles { get; set; }
		public static bool realtimeReflectionProbes { get; set; }
		public static bool billboardsFaceCameraPosition { get; set; }
		public static int particleRaycastBudget { get; set; } = 256;
		public static int maxQueuedFrames { get; set; } = 2;
	}
	public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

	public static class GL
	{
		public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1, LINE_STRIP = 2;
		public static bool invertCulling { get; set; }
		public static bool wireframe { get; set; }
		public static bool sRGBWrite { get; set; }
		public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void LoadIdentity() { }
		public static void LoadProjectionMatrix(Matrix4x4 mat) { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void TexCoord(Vector3 v) { }
		public static void TexCoord2(float x, float y) { }
		public static void Color(Color c) { }
		public static void Viewport(Rect pixelRect) { }
		public static void Flush() { }
		public static void IssuePluginEvent(IntPtr callback, int eventID) { }
	}

	public static class Graphics
	{
		public static RenderBuffer activeColorBuffer { get { return new RenderBuffer(); } }
		public static RenderBuffer activeDepthBuffer { get { return new RenderBuffer(); } }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer, Camera camera) { }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer, Camera camera, int submeshIndex) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex) { }
		public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices) { }
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
		public static void SetRenderTarget(RenderTexture rt) { }
	}
	public struct RenderBuffer { }

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawMesh(Mesh mesh) { }
		public static void DrawMesh(Mesh mesh, Vector3 position) { }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation) { }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
		public static void DrawWireMesh(Mesh mesh) { }
		public static void DrawWireMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
		public static void DrawGUITexture(Rect screenRect, Texture texture) { }
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
	public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }

	// The device as the game sees it: fixed values of a mid-range Android phone, settable by the host.
	public static class SystemInfo
	{
		public const string unsupportedIdentifier = "n/a";
		public static string deviceUniqueIdentifier { get; set; } = "0123456789abcdef0123456789abcdef";
		public static string deviceModel { get; set; } = "StandIn Phone";
		public static string deviceName { get; set; } = "StandIn";
		public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
		public static string operatingSystem { get; set; } = "Android OS 7.0 / API-24";
		public static OperatingSystemFamily operatingSystemFamily { get; set; } = OperatingSystemFamily.Other;
		public static string processorType { get; set; } = "ARMv7 VFPv3 NEON";
		public static int processorCount { get; set; } = 4;
		public static int processorFrequency { get; set; } = 2000;
		public static int systemMemorySize { get; set; } = 2048;
		public static string graphicsDeviceName { get; set; } = "StandIn GPU";
		public static string graphicsDeviceVendor { get; set; } = "StandIn";
		public static string graphicsDeviceVersion { get; set; } = "OpenGL ES 3.0";
		public static int graphicsDeviceID { get; set; }
		public static int graphicsMemorySize { get; set; } = 512;
		public static int graphicsShaderLevel { get; set; } = 35;
		public static bool graphicsMultiThreaded { get; set; }
		public static int maxTextureSize { get; set; } = 4096;
		public static NPOTSupport npotSupport { get; set; } = NPOTSupport.Full;
		public static bool supportsImageEffects { get; set; } = true;
		public static bool supportsRenderTextures { get; set; } = true;
		public static bool supportsShadows { get; set; } = true;
		public static bool supportsInstancing { get; set; } = true;
		public static bool supportsGyroscope { get; set; } = true;
		public static bool supportsAccelerometer { get; set; } = true;
		public static bool supportsLocationService { get; set; } = true;
		public static bool supportsVibration { get; set; } = true;
		public static float batteryLevel { get; set; } = 1f;
		public static BatteryStatus batteryStatus { get; set; } = BatteryStatus.Discharging;
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
		public static bool SupportsTextureFormat(TextureFormat format) { return true; }
	}
	public enum NPOTSupport { None = 0, Restricted = 1, Full = 2 }
	public enum BatteryStatus { Unknown = 0, Charging = 1, Discharging = 2, NotCharging = 3, Full = 4 }

	public static class Handheld
	{
		public static bool use32BitDisplayBuffer { get; set; } = true;
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
		public static int GetActivityIndicatorStyle() { return -1; }
	}

	public static class Profiler
	{
		public static bool enabled { get { return Profiling.Profiler.enabled; } set { Profiling.Profiler.enabled = value; } }
		public static bool supported { get { return false; } }
		public static string logFile { get; set; }
		public static bool enableBinaryLog { get; set; }
		public static void BeginSample(string name) { }
		public static void BeginSample(string name, Object targetObject) { }
		public static void EndSample() { }
		public static uint GetMonoHeapSize() { return Profiling.Profiler.GetMonoHeapSize(); }
		public static uint GetMonoUsedSize() { return Profiling.Profiler.GetMonoUsedSize(); }
		public static uint GetTotalAllocatedMemory() { return Profiling.Profiler.GetTotalAllocatedMemory(); }
		public static uint usedHeapSize { get { return Profiling.Profiler.GetMonoUsedSize(); } }
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static bool enabled { get; set; }
		public static bool supported { get { return false; } }
		public static string logFile { get; set; }
		public static bool enableBinaryLog { get; set; }
		public static void BeginSample(string name) { }
		public static void BeginSample(string name, Object targetObject) { }
		public static void EndSample() { }
		public static uint GetMonoHeapSize() { return (uint)Math.Min(GC.GetTotalMemory(false) * 2, uint.MaxValue); }
		public static uint GetMonoUsedSize() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
		public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
		public static uint GetTotalReservedMemory() { return GetMonoHeapSize(); }
		public static uint usedHeapSize { get { return GetMonoUsedSize(); } }
	}
}
