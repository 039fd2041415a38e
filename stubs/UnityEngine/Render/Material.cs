// Stand-in for UnityEngine.Shader, Material, Texture, Texture2D, RenderTexture, Sprite and Font:
// rendering data that holds what is set on it (material properties are kept by name, textures keep
// their pixels); nothing is compiled, uploaded or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Named values that the engine's Instantiate copies (lists of keys and values).
	[Serializable]
	internal sealed class PropertyBag<T>
	{
		public List<string> keys = new List<string>();
		public List<T> values = new List<T>();
		public bool Has(string key) { return keys.IndexOf(key) >= 0; }
		public bool TryGet(string key, out T value)
		{
			int i = keys.IndexOf(key);
			value = i >= 0 ? values[i] : default(T);
			return i >= 0;
		}
		public T Get(string key, T fallback = default(T)) { return TryGet(key, out var v) ? v : fallback; }
		public void Set(string key, T value)
		{
			int i = keys.IndexOf(key);
			if (i >= 0) values[i] = value; else { keys.Add(key); values.Add(value); }
		}
		public void Remove(string key) { int i = keys.IndexOf(key); if (i >= 0) { keys.RemoveAt(i); values.RemoveAt(i); } }
		public void Clear() { keys.Clear(); values.Clear(); }
		public void CopyFrom(PropertyBag<T> other) { keys = new List<string>(other.keys); values = new List<T>(other.values); }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly List<string> idNames = new List<string>();

		public int renderQueue { get { return 2000; } }

		Shader() { }

		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!shaders.TryGetValue(name, out var s) || !IsAlive(s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
		internal static string IDToName(int id) { return id >= 0 && id < idNames.Count ? idNames[id] : "#" + id; }

	}

	public class Material : Object
	{
		Shader m_Shader;
		int m_RenderQueue = -1;
		PropertyBag<float> m_Floats = new PropertyBag<float>();
		PropertyBag<Color> m_Colors = new PropertyBag<Color>();
		PropertyBag<Vector4> m_Vectors = new PropertyBag<Vector4>();
		PropertyBag<Texture> m_Textures = new PropertyBag<Texture>();
		List<string> m_Keywords = new List<string>();

		Material() { }
		public Material(Shader shader) { m_Shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			if (ReferenceEquals(source, null)) throw new ArgumentNullException("source");
			name = source.name;
			m_Shader = source.m_Shader;
			m_RenderQueue = source.m_RenderQueue;
			CopyPropertiesFromMaterial(source);
		}
		public Material(string contents) { m_Shader = Shader.Find("Standard"); }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public int renderQueue { get { return m_RenderQueue < 0 ? (m_Shader != null ? m_Shader.renderQueue : 2000) : m_RenderQueue; } set { m_RenderQueue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string name, float value) { m_Floats.Set(name, value); }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToName(nameID), value); }
		public float GetFloat(string name) { return m_Floats.Get(name); }
		public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public int GetInt(int nameID) { return (int)GetFloat(nameID); }
		public void SetColor(string name, Color value) { m_Colors.Set(name, value); }
		public void SetColor(int nameID, Color value) { SetColor(Shader.IDToName(nameID), value); }
		public Color GetColor(string name) { return m_Colors.Get(name, name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
		public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }
		public void SetVector(string name, Vector4 value) { m_Vectors.Set(name, value); }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IDToName(nameID), value); }
		public Vector4 GetVector(string name) { return m_Vectors.Get(name); }
		public Vector4 GetVector(int nameID) { return GetVector(Shader.IDToName(nameID)); }
		public void SetTexture(string name, Texture value) { m_Textures.Set(name, value); }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }
		public Texture GetTexture(string name) { return m_Textures.Get(name); }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }
		Vector4 TextureST(string name) { return m_Vectors.Get(name + "_ST", new Vector4(1f, 1f, 0f, 0f)); }

		public bool HasProperty(string name) { return m_Floats.Has(name) || m_Colors.Has(name) || m_Vectors.Has(name) || m_Textures.Has(name); }
		public bool HasProperty(int nameID) { return HasProperty(Shader.IDToName(nameID)); }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Floats.CopyFrom(mat.m_Floats); m_Colors.CopyFrom(mat.m_Colors); m_Vectors.CopyFrom(mat.m_Vectors); m_Textures.CopyFrom(mat.m_Textures);
			m_Keywords = new List<string>(mat.m_Keywords);
		}
		public void Lerp(Material start, Material end, float t)
		{
			foreach (var k in start.m_Floats.keys) SetFloat(k, Mathf.Lerp(start.GetFloat(k), end.GetFloat(k), t));
			foreach (var k in start.m_Colors.keys) SetColor(k, Color.Lerp(start.GetColor(k), end.GetColor(k), t));
		}
	}

	public enum FilterMode { Bilinear = 1}
	public enum TextureWrapMode { Repeat = 0, Clamp = 1}
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGBA32 = 4, ARGB32 = 5, RGB565 = 7}
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, RGB565 = 4, ARGB4444 = 5, Default = 7}

	public class Texture : Object
	{
		protected int m_Width, m_Height;
		FilterMode m_FilterMode = FilterMode.Bilinear;
		TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;
		int m_AnisoLevel = 1;
		float m_MipMapBias;

		protected Texture() { }
		public int width { get { return m_Width; } set { m_Width = value; } }
		public int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;
		TextureFormat m_Format = TextureFormat.RGBA32;
		bool m_MipChain = true;

		Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
		{
			m_Width = width; m_Height = height; m_Format = format; m_MipChain = mipChain;
			m_Pixels = Enumerable.Repeat(Color.white, Math.Max(width * height, 0)).ToArray();
		}

		public TextureFormat format { get { return m_Format; } }

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat) { x = ((x % m_Width) + m_Width) % m_Width; y = ((y % m_Height) + m_Height) % m_Height; }
			else { x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1); }
			return y * m_Width + x;
		}
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color; }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height)
		{
			m_Width = width; m_Height = height;
			m_Pixels = Enumerable.Repeat(Color.white, Math.Max(width * height, 0)).ToArray();
			return true;
		}
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { m_Format = format; m_MipChain = hasMipMap; return Resize(width, height); }
	}

	public sealed class RenderTexture : Texture
	{
		int m_Depth;
		RenderTextureFormat m_Format;
		bool m_Created;

		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; m_Depth = depth; m_Format = format; }

		public int depth { get { return m_Depth; } set { m_Depth = value; } }
		public RenderTextureFormat format { get { return m_Format; } set { m_Format = value; } }
		public static RenderTexture active { get; set; }
		public bool Create() { m_Created = true; return true; }
	}

	public enum SpriteMeshType { Tight = 1 }

	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit = 100f;
		Vector4 m_Border;

		Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit, m_Border = border, name = texture != null ? texture.name : "" };
		}

		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		public Vector4 border { get { return m_Border; } }
		public Bounds bounds
		{
			get
			{
				var size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0.2f);
				var center = new Vector3((m_Rect.width * 0.5f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height * 0.5f - m_Pivot.y) / m_PixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}

	public sealed class Font : Object
	{
		Material m_Material;
		string[] m_FontNames = new string[0];
		int m_FontSize = 16;
		bool m_Dynamic = true;

		public Font() { }
		public Font(string name) { this.name = name; m_FontNames = new[] { name }; }

		public Material material { get { return m_Material; } set { m_Material = value; } }
		public int fontSize { get { return m_FontSize; } }
		public int lineHeight { get { return Mathf.RoundToInt(m_FontSize * 1.15f); } }
	}
}
