// Stand-in for Unity's asset classes (Texture, Texture2D, Material, Shader, Mesh, AudioClip): they hold their data; nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Reads the size from a PNG header; the pixels themselves are not kept.
		public bool LoadImage(byte[] data)
		{
			// A JPG passed here gives false, while Unity's LoadImage also accepts JPG data.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		/// <summary>
		/// Does nothing here; in Unity it uploads the texture's pixel changes to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader with that name; Unity returns null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
			name = source.name;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_ST", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }

		private T Get<T>(string key, T fallback) { return properties.TryGetValue(key, out object v) && v is T t ? t : fallback; }

		public void SetColor(string property, Color value) { properties[property] = value; }
		public Color GetColor(string property) { return Get(property, Color.white); }
		public void SetFloat(string property, float value) { properties[property] = value; }
		public float GetFloat(string property) { return Get(property, 0f); }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public Texture GetTexture(string property) { return Get<Texture>(property, null); }
		public void SetTextureOffset(string property, Vector2 offset) { properties[property + "_ST"] = offset; }
		/// <summary>
		/// True only for properties set on this material; Unity asks whether the shader declares
		/// the property.
		/// </summary>
		public bool HasProperty(string property) { return properties.ContainsKey(property); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 = new Color32[0];
		public int[] triangles = new int[0];

		public int vertexCount { get { return vertices.Length; } }

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0];
			uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0];
		}

		// Each vertex gets the normalised sum of the face normals around it.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 face = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
				n[triangles[i]] += face; n[triangles[i + 1]] += face; n[triangles[i + 2]] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class AudioClip : Object
	{
		/// <summary>Length in seconds; placeholders get the length the game's sound lists give.</summary>
		public float length;
	}
}
