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
		public void CopyFrom(PropertyBag<T> other) { keys = new List<string>(other.keys); values = new List<T>(other.values); }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		Shader() { }

		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!shaders.TryGetValue(name, out var s) || !IsAlive(s)) shaders[name] = s = new Shader { name = name };
			return s;
		}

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

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetFloat(string name, float value) { m_Floats.Set(name, value); }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public void SetColor(string name, Color value) { m_Colors.Set(name, value); }
		public Color GetColor(string name) { return m_Colors.Get(name, name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
		public void SetTexture(string name, Texture value) { m_Textures.Set(name, value); }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Floats.CopyFrom(mat.m_Floats); m_Colors.CopyFrom(mat.m_Colors); m_Vectors.CopyFrom(mat.m_Vectors); m_Textures.CopyFrom(mat.m_Textures);
			m_Keywords = new List<string>(mat.m_Keywords);
		}
	}
	public enum TextureFormat { Alpha8 = 1, RGBA32 = 4}

	public class Texture : Object
	{
		protected int m_Width, m_Height;

		protected Texture() { }
		public int width { get { return m_Width; } set { m_Width = value; } }
		public int height { get { return m_Height; } set { m_Height = value; } }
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
	}

	public sealed class RenderTexture : Texture
	{

		RenderTexture() { }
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
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit, m_Border = border, name = texture != null ? texture.name : "" };
		}

		public Texture2D texture { get { return m_Texture; } }
	}

	public sealed class Font : Object
	{

		public Font() { }
	}
}
