// Engine stand-in: Material (a named bag of shader properties) and Shader (named objects found by
// name, plus the global properties). Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public int renderQueue = 2000;
		public int maximumLOD = -1;

		public bool isSupported { get { return true; } }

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

		public static int PropertyToID(string name)
		{
			int id;
			if (!ids.TryGetValue(name, out id))
			{
				id = ids.Count + 1;
				ids[name] = id;
			}
			return id;
		}

		internal static string IDToName(int id)
		{
			foreach (KeyValuePair<string, int> pair in ids) if (pair.Value == id) return pair.Key;
			return string.Empty;
		}

		public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
		public static void SetGlobalInt(string name, int value) { globals[name] = (float)value; }
		public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
		public static void SetGlobalTexture(string name, Texture value) { globals[name] = value; }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { globals[name] = value; }

		public static float GetGlobalFloat(string name) { return Global(name, 0f); }
		public static Color GetGlobalColor(string name) { return Global(name, new Color(0f, 0f, 0f, 0f)); }
		public static Vector4 GetGlobalVector(string name) { return Global(name, Vector4.zero); }
		public static Texture GetGlobalTexture(string name) { return Global<Texture>(name, null); }

		static T Global<T>(string name, T fallback)
		{
			object value;
			return globals.TryGetValue(name, out value) && value is T ? (T)value : fallback;
		}

		internal static void InternalReset()
		{
			byName.Clear();
			globals.Clear();
		}
	}

	public class Material : Object
	{
		public Shader shader;
		int queue = -1;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
		HashSet<string> keywords = new HashSet<string>();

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
			queue = source.queue;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textures = new Dictionary<string, Texture>(source.textures);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
			keywords = new HashSet<string>(source.keywords);
		}

		public int renderQueue
		{
			get { return queue >= 0 ? queue : (shader != null ? shader.renderQueue : 2000); }
			set { queue = value; }
		}

		// "_Color" is taken as present on every material (the usual shaders all have it).
		public bool HasProperty(string name)
		{
			return name == "_Color" || floats.ContainsKey(name) || colors.ContainsKey(name) || vectors.ContainsKey(name)
				|| textures.ContainsKey(name) || matrices.ContainsKey(name);
		}

		public bool HasProperty(int id) { return HasProperty(Shader.IDToName(id)); }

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

		public Vector2 mainTextureOffset
		{
			get { Vector4 st = GetVector("_MainTex_ST"); return new Vector2(st.z, st.w); }
			set { Vector2 scale = mainTextureScale; SetVector("_MainTex_ST", new Vector4(scale.x, scale.y, value.x, value.y)); }
		}

		public Vector2 mainTextureScale
		{
			get { return vectors.ContainsKey("_MainTex_ST") ? new Vector2(vectors["_MainTex_ST"].x, vectors["_MainTex_ST"].y) : Vector2.one; }
			set { Vector2 offset = mainTextureOffset; SetVector("_MainTex_ST", new Vector4(value.x, value.y, offset.x, offset.y)); }
		}

		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetFloat(int id, float value) { SetFloat(Shader.IDToName(id), value); }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public float GetFloat(int id) { return GetFloat(Shader.IDToName(id)); }

		public void SetInt(string name, int value) { SetFloat(name, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }

		// Colours not set read as white, the usual shader default.
		public void SetColor(string name, Color value) { colors[name] = value; }
		public void SetColor(int id, Color value) { SetColor(Shader.IDToName(id), value); }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : new Color(1f, 1f, 1f, 1f); }
		public Color GetColor(int id) { return GetColor(Shader.IDToName(id)); }

		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
		public void SetVector(int id, Vector4 value) { SetVector(Shader.IDToName(id), value); }
		public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : Vector4.zero; }

		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public void SetTexture(int id, Texture value) { SetTexture(Shader.IDToName(id), value); }
		public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }

		public void SetMatrix(string name, Matrix4x4 value) { matrices[name] = value; }
		public Matrix4x4 GetMatrix(string name) { Matrix4x4 m; return matrices.TryGetValue(name, out m) ? m : Matrix4x4.identity; }

		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }

		public string[] shaderKeywords
		{
			get { return new List<string>(keywords).ToArray(); }
			set { keywords = new HashSet<string>(value ?? new string[0]); }
		}
	}
}
