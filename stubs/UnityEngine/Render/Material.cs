// Stand-in for UnityEngine.Shader, Material, Texture, Texture2D and Sprite: rendering data that
// nothing compiles, uploads or draws. A material keeps its shader and its colours by name (floats,
// ints and textures set on it are kept by nothing, as nothing reads them back); a texture keeps its
// size, a sprite its texture.
using System;
using System.Collections.Generic;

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
		PropertyBag<Color> m_Colors = new PropertyBag<Color>();

		Material() { }
		public Material(Shader shader) { m_Shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			if (ReferenceEquals(source, null)) throw new ArgumentNullException("source");
			name = source.name;
			m_Shader = source.m_Shader;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetFloat(string name, float value) { }
		public void SetInt(string name, int value) { }
		public void SetColor(string name, Color value) { m_Colors.Set(name, value); }
		public Color GetColor(string name) { return m_Colors.Get(name); }
		public void SetTexture(string name, Texture value) { }

		public void CopyPropertiesFromMaterial(Material mat) { m_Colors.CopyFrom(mat.m_Colors); }
	}

	public class Texture : Object
	{
		protected int m_Width, m_Height;

		protected Texture() { }
	}

	public sealed class Texture2D : Texture
	{
		Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
	}

	public sealed class Sprite : Object
	{
		Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture != null ? texture.name : "" }; }
	}
}
