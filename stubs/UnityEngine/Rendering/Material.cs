// Engine stand-in: Material (a named bag of shader properties) and Shader (named objects found by
// name). Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

		// The same shader object for the same name.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader shader;
			if (!byName.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				byName[name] = shader;
			}
			return shader;
		}

		internal static void InternalReset()
		{
			byName.Clear();
		}
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = string.Empty;
		}

		// A copy with the same name, shader and properties.
		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public void CopyPropertiesFromMaterial(Material source)
		{
			shader = source.shader;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		// "_Color" is taken as present on every material (the usual shaders all have it).
		public bool HasProperty(string name)
		{
			return name == "_Color" || floats.ContainsKey(name) || colors.ContainsKey(name) || textures.ContainsKey(name);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetFloat(string name, float value) { floats[name] = value; }

		// Colours not set read as white, the usual shader default.
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : new Color(1f, 1f, 1f, 1f); }

		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
	}
}
