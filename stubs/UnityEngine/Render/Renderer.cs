// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, LineRenderer,
// TrailRenderer, Projector, Light and LODGroup: components that hold what is set on them and draw
// nothing. Renderer.material and MeshFilter.mesh hand out a per-component copy as the engine does;
// Renderer.bounds is the mesh's bounds carried to world space.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2 }
	public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
	public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
	public enum CompareFunction { Disabled = 0, Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		[NonSerialized] List<Material> m_Instances;
		ShadowCastingMode m_ShadowCastingMode = ShadowCastingMode.On;
		bool m_ReceiveShadows = true;
		LightProbeUsage m_LightProbeUsage = LightProbeUsage.BlendProbes;
		ReflectionProbeUsage m_ReflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
		int m_SortingOrder, m_SortingLayerID, m_LightmapIndex = -1;
		string m_SortingLayerName = "Default";
		Vector4 m_LightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public ShadowCastingMode shadowCastingMode { get { return m_ShadowCastingMode; } set { m_ShadowCastingMode = value; } }
		public bool castShadows { get { return m_ShadowCastingMode != ShadowCastingMode.Off; } set { m_ShadowCastingMode = value ? ShadowCastingMode.On : ShadowCastingMode.Off; } }
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
		public LightProbeUsage lightProbeUsage { get { return m_LightProbeUsage; } set { m_LightProbeUsage = value; } }
		public bool useLightProbes { get { return m_LightProbeUsage != LightProbeUsage.Off; } set { m_LightProbeUsage = value ? LightProbeUsage.BlendProbes : LightProbeUsage.Off; } }
		public ReflectionProbeUsage reflectionProbeUsage { get { return m_ReflectionProbeUsage; } set { m_ReflectionProbeUsage = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public int lightmapIndex { get { return m_LightmapIndex; } set { m_LightmapIndex = value; } }
		public Vector4 lightmapScaleOffset { get { return m_LightmapScaleOffset; } set { m_LightmapScaleOffset = value; } }
		public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
		public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		// Reading material makes this renderer its own copy of the shared one, once; later reads return that copy.
		public Material material
		{
			get { return m_Materials.Length == 0 ? null : Instance(0); }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) Instance(i); return (Material[])m_Materials.Clone(); }
			set { sharedMaterials = value; }
		}
		Material Instance(int i)
		{
			var m = m_Materials[i];
			if (m == null) return null;
			if (m_Instances == null) m_Instances = new List<Material>();
			if (m_Instances.Contains(m)) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			m_Instances.Add(copy);
			return m_Materials[i] = copy;
		}

		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		public void GetPropertyBlock(MaterialPropertyBlock dest) { }
		public void SetPropertyBlock(MaterialPropertyBlock properties) { }
	}

	public sealed class MaterialPropertyBlock
	{
		public void Clear() { }
		public void SetFloat(string name, float value) { }
		public void SetColor(string name, Color value) { }
		public void SetVector(string name, Vector4 value) { }
		public void SetTexture(string name, Texture value) { }
	}

	public class MeshRenderer : Renderer
	{
		Mesh m_AdditionalVertexStreams;
		public Mesh additionalVertexStreams { get { return m_AdditionalVertexStreams; } set { m_AdditionalVertexStreams = value; } }
		internal override Bounds WorldBounds()
		{
			var mf = GetComponent<MeshFilter>();
			var mesh = mf == null ? null : mf.sharedMesh;
			return mesh == null ? base.WorldBounds() : RenderMath.TransformBounds(mesh.bounds, transform.localToWorldMatrix);
		}
	}

	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

	public class SkinnedMeshRenderer : Renderer
	{
		Mesh m_SharedMesh;
		Transform[] m_Bones = new Transform[0];
		Transform m_RootBone;
		SkinQuality m_Quality;
		bool m_UpdateWhenOffscreen;
		Bounds m_LocalBounds;
		bool m_HasLocalBounds;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
		public Transform[] bones { get { return m_Bones; } set { m_Bones = value ?? new Transform[0]; } }
		public Transform rootBone { get { return m_RootBone; } set { m_RootBone = value; } }
		public SkinQuality quality { get { return m_Quality; } set { m_Quality = value; } }
		public bool updateWhenOffscreen { get { return m_UpdateWhenOffscreen; } set { m_UpdateWhenOffscreen = value; } }
		public Bounds localBounds
		{
			get { return m_HasLocalBounds || m_SharedMesh == null ? m_LocalBounds : m_SharedMesh.bounds; }
			set { m_LocalBounds = value; m_HasLocalBounds = true; }
		}
		public void BakeMesh(Mesh mesh)
		{
			if (m_SharedMesh == null) { mesh.Clear(); return; }
			var copy = m_SharedMesh.Duplicate();
			mesh.Clear();
			mesh.vertices = copy.vertices; mesh.normals = copy.normals; mesh.uv = copy.uv; mesh.colors = copy.colors;
			mesh.subMeshCount = copy.subMeshCount;
			for (int i = 0; i < copy.subMeshCount; i++) mesh.SetTriangles(copy.GetTriangles(i), i);
		}
		public float GetBlendShapeWeight(int index) { return 0f; }
		public void SetBlendShapeWeight(int index, float value) { }
		internal override Bounds WorldBounds()
		{
			var t = m_RootBone != null ? m_RootBone : transform;
			return m_SharedMesh == null && !m_HasLocalBounds ? base.WorldBounds() : RenderMath.TransformBounds(localBounds, t.localToWorldMatrix);
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		[NonSerialized] Mesh m_Instance;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		// Reading mesh gives this filter its own copy of the shared mesh (a new empty one when there is none).
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) m_Mesh = m_Instance = new Mesh();
				else if (!ReferenceEquals(m_Mesh, m_Instance)) m_Mesh = m_Instance = m_Mesh.Duplicate();
				return m_Mesh;
			}
			set { m_Mesh = m_Instance = value; }
		}
	}

	public enum LineAlignment { View = 0, Local = 1 }
	public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
		bool m_UseWorldSpace = true, m_Loop;
		float m_StartWidth = 1f, m_EndWidth = 1f, m_WidthMultiplier = 1f;
		Color m_StartColor = Color.white, m_EndColor = Color.white;
		int m_NumCapVertices, m_NumCornerVertices;
		LineAlignment m_Alignment;
		LineTextureMode m_TextureMode;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set { var p = new Vector3[Math.Max(value, 0)]; Array.Copy(m_Positions, p, Math.Min(p.Length, m_Positions.Length)); m_Positions = p; }
		}
		public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero; }
		// As in the engine, positionCount is not changed: only the first positionCount entries are taken.
		public void SetPositions(Vector3[] positions) { Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length)); }
		public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, m_Positions.Length); Array.Copy(m_Positions, positions, n); return n; }
		public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
		public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
		public float widthMultiplier { get { return m_WidthMultiplier; } set { m_WidthMultiplier = value; } }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
		public int numCapVertices { get { return m_NumCapVertices; } set { m_NumCapVertices = value; } }
		public int numCornerVertices { get { return m_NumCornerVertices; } set { m_NumCornerVertices = value; } }
		public LineAlignment alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public LineTextureMode textureMode { get { return m_TextureMode; } set { m_TextureMode = value; } }
		internal override Bounds WorldBounds()
		{
			if (m_Positions.Length == 0) return base.WorldBounds();
			var pts = m_UseWorldSpace ? m_Positions : m_Positions.Select(p => transform.TransformPoint(p)).ToArray();
			var b = new Bounds(pts[0], Vector3.zero);
			foreach (var p in pts) b.Encapsulate(p);
			b.Expand(Mathf.Max(m_StartWidth, m_EndWidth) * m_WidthMultiplier);
			return b;
		}
	}

	public class TrailRenderer : Renderer
	{
		float m_Time = 5f, m_StartWidth = 1f, m_EndWidth = 1f, m_WidthMultiplier = 1f, m_MinVertexDistance = 0.1f;
		Color m_StartColor = Color.white, m_EndColor = Color.white;
		bool m_Autodestruct, m_Emitting = true;

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
		public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
		public float widthMultiplier { get { return m_WidthMultiplier; } set { m_WidthMultiplier = value; } }
		public float minVertexDistance { get { return m_MinVertexDistance; } set { m_MinVertexDistance = value; } }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
		public bool autodestruct { get { return m_Autodestruct; } set { m_Autodestruct = value; } }
		public bool emitting { get { return m_Emitting; } set { m_Emitting = value; } }
		public int positionCount { get { return 0; } }
		public void Clear() { }
	}

	public sealed class Projector : Behaviour
	{
		Material m_Material;
		float m_NearClipPlane = 0.1f, m_FarClipPlane = 100f, m_FieldOfView = 60f, m_AspectRatio = 1f, m_OrthographicSize = 10f;
		bool m_Orthographic;
		int m_IgnoreLayers;

		public Material material { get { return m_Material; } set { m_Material = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public int ignoreLayers { get { return m_IgnoreLayers; } set { m_IgnoreLayers = value; } }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }

	public sealed class Light : Behaviour
	{
		LightType m_Type = LightType.Point;
		Color m_Color = Color.white;
		float m_Intensity = 1f, m_BounceIntensity = 1f, m_Range = 10f, m_SpotAngle = 30f, m_ShadowStrength = 1f, m_ShadowBias = 0.05f;
		LightShadows m_Shadows;
		LightRenderMode m_RenderMode;
		int m_CullingMask = -1;
		Texture m_Cookie;

		public LightType type { get { return m_Type; } set { m_Type = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public float bounceIntensity { get { return m_BounceIntensity; } set { m_BounceIntensity = value; } }
		public float range { get { return m_Range; } set { m_Range = value; } }
		public float spotAngle { get { return m_SpotAngle; } set { m_SpotAngle = value; } }
		public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
		public float shadowStrength { get { return m_ShadowStrength; } set { m_ShadowStrength = value; } }
		public float shadowBias { get { return m_ShadowBias; } set { m_ShadowBias = value; } }
		public LightRenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public Texture cookie { get { return m_Cookie; } set { m_Cookie = value; } }
	}

	public enum LODFadeMode { None = 0, CrossFade = 1, SpeedTree = 2 }

	public struct LOD
	{
		public float screenRelativeTransitionHeight;
		public float fadeTransitionWidth;
		public Renderer[] renderers;
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
		{
			this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
			this.renderers = renderers;
			fadeTransitionWidth = 0f;
		}
	}

	public class LODGroup : Component
	{
		// Kept as lists (not LOD structs) so that Instantiate points the copy's LODs at the copy's renderers.
		List<float> m_Heights = new List<float>(), m_FadeWidths = new List<float>();
		List<Renderer[]> m_Renderers = new List<Renderer[]>();
		bool m_Enabled = true, m_AnimateCrossFading;
		float m_Size = 1f;
		Vector3 m_LocalReferencePoint;
		LODFadeMode m_FadeMode;
		int m_ForcedLOD = -1;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int lodCount { get { return m_Heights.Count; } }
		public float size { get { return m_Size; } set { m_Size = value; } }
		public Vector3 localReferencePoint { get { return m_LocalReferencePoint; } set { m_LocalReferencePoint = value; } }
		public LODFadeMode fadeMode { get { return m_FadeMode; } set { m_FadeMode = value; } }
		public bool animateCrossFading { get { return m_AnimateCrossFading; } set { m_AnimateCrossFading = value; } }
		public static float crossFadeAnimationDuration { get; set; } = 0.5f;

		public void SetLODs(LOD[] lods)
		{
			m_Heights = lods.Select(l => l.screenRelativeTransitionHeight).ToList();
			m_FadeWidths = lods.Select(l => l.fadeTransitionWidth).ToList();
			m_Renderers = lods.Select(l => (Renderer[])(l.renderers ?? new Renderer[0]).Clone()).ToList();
		}
		public LOD[] GetLODs()
		{
			return Enumerable.Range(0, m_Heights.Count).Select(i => new LOD(m_Heights[i], (Renderer[])m_Renderers[i].Clone()) { fadeTransitionWidth = m_FadeWidths[i] }).ToArray();
		}
		public void RecalculateBounds()
		{
			var rs = m_Renderers.SelectMany(r => r).Where(r => r != null).ToArray();
			if (rs.Length == 0) return;
			var b = rs[0].bounds;
			foreach (var r in rs) b.Encapsulate(r.bounds);
			m_LocalReferencePoint = transform.InverseTransformPoint(b.center);
			var s = transform.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			m_Size = Mathf.Max(b.size.x, Mathf.Max(b.size.y, b.size.z)) / (scale == 0f ? 1f : scale);
		}
		public void ForceLOD(int index) { m_ForcedLOD = index; }
	}
}
