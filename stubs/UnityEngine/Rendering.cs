// Stands in for Unity: Mesh, Material, Shader, textures, render textures, Graphics.DrawMesh and MeshFilter.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity's rendering objects. Mesh hands out copies of its arrays. Material keeps its
	/// properties in dictionaries. Graphics.DrawMesh does not draw: it adds a DrawCall to
	/// Host.drawCalls, holding the material and pass from the last SetPass and the current camera.
	/// </summary>
	public class Mesh : Object {
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_UV = new Vector2[0];
		Vector2[] m_UV2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		int[] m_Triangles = new int[0];

		static T[] Copy<T>(T[] array) { return array == null ? new T[0] : (T[])array.Clone(); }

		// Setting the vertices recalculates the bounds, as in Unity.
		public Vector3[] vertices {
			get { return Copy(m_Vertices); }
			set { m_Vertices = Copy(value); RecalculateBounds(); }
		}
		public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_UV2); } set { m_UV2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
		public int[] triangles {
			get { return Copy(m_Triangles); }
			set {
				// An index outside the vertices throws ArgumentException here, unlike Unity, which
				// logs an error and leaves the triangles unset.
				foreach (int i in value)
					if (i < 0 || i >= m_Vertices.Length) throw new ArgumentException("Mesh.triangles: index " + i + " out of the " + m_Vertices.Length + " vertices");
				m_Triangles = Copy(value);
			}
		}
		public Bounds bounds;

		public void Clear() {
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_UV = new Vector2[0];
			m_UV2 = new Vector2[0];
			m_Colors = new Color[0];
			m_Triangles = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds() {
			if (m_Vertices.Length == 0) {
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class Shader : Object {
		static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		// What the shader file would declare: its tags, properties and passes.
		public Dictionary<string, string> tags = new Dictionary<string, string>();
		public List<string> properties = new List<string>();
		public int passCount = 1;

		public static Shader Find(string name) {
			Shader shader;
			// An unknown name creates and caches a new Shader here, unlike Unity, which returns
			// null.
			if (!s_Shaders.TryGetValue(name, out shader)) {
				shader = new Shader();
				shader.name = name;
				s_Shaders[name] = shader;
			}
			return shader;
		}

		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { s_Globals[propertyName] = mat; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_Globals[propertyName] = vec; }
		public static void SetGlobalColor(string propertyName, Color color) { s_Globals[propertyName] = color; }
	}

	public class Material : Object {
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		// The material and pass of the last SetPass, which Graphics.DrawMesh draws with.
		internal static Material s_Current;
		internal static int s_CurrentPass;

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		protected override Object Clone() {
			Material copy = new Material(this);
			copy.hideFlags = hideFlags;
			return copy;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public int passCount { get { return shader != null ? shader.passCount : 1; } }

		public bool SetPass(int pass) {
			s_Current = this;
			s_CurrentPass = pass;
			return true;
		}

		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) {
			float value;
			return m_Floats.TryGetValue(propertyName, out value) ? value : 0f;
		}
		public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) {
			Color value;
			return m_Colors.TryGetValue(propertyName, out value) ? value : Color.white;
		}
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) {
			Texture value;
			return m_Textures.TryGetValue(propertyName, out value) ? value : null;
		}

		public bool HasProperty(string propertyName) {
			return m_Floats.ContainsKey(propertyName) || m_Vectors.ContainsKey(propertyName) || m_Colors.ContainsKey(propertyName)
				|| m_Textures.ContainsKey(propertyName) || (shader != null && shader.properties.Contains(propertyName));
		}

		public string GetTag(string tag, bool searchFallbacks, string defaultValue) {
			string value;
			// searchFallbacks is ignored here, unlike Unity, which also looks in the fallback
			// shaders when it is true.
			return shader != null && shader.tags.TryGetValue(tag, out value) ? value : defaultValue;
		}
	}

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D() {}
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture {
		bool m_Created;
		public int depth;

		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public bool Create() {
			m_Created = true;
			return true;
		}
		public bool IsCreated() { return m_Created && this; }
	}

	public static class Graphics {
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, int materialIndex) {
			DrawMesh(mesh, Matrix4x4.TRS(position, rotation, Vector3.one), materialIndex);
		}

		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, int materialIndex) {
			Camera camera = Camera.current;
			Host.drawCalls.Add(new DrawCall {
				mesh = mesh, matrix = matrix, material = Material.s_Current, pass = Material.s_CurrentPass, submesh = materialIndex,
				camera = camera, cameraRect = camera != null ? camera.rect : new Rect(0f, 0f, 1f, 1f)
			});
		}

		public static void SetupVertexLights(Light[] lights) {}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}
}
