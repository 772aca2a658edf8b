// Stand-in for Unity's rendering types (Renderer, Material, Shader, Mesh, textures, RenderSettings; not Unity): nothing is drawn, values held.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight;
		public static Color fogColor;
		public static float fogDensity;
		public static FogMode fogMode = FogMode.ExponentialSquared;
	}

	public class Texture : Object { }

	public class Cubemap : Texture { }

	public class Sprite : Object { }

	public class Shader : Object
	{
		public static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
		public static void SetGlobalTexture(string name, Texture value) { globals[name] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; CopyPropertiesFromMaterial(source); }

		public Color color { get => colors.TryGetValue("_Color", out Color c) ? c : Color.white; set => colors["_Color"] = value; }
		public Vector2 mainTextureOffset { get => offsets.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.zero; set => offsets["_MainTex"] = value; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			colors = new Dictionary<string, Color>(mat.colors);
			offsets = new Dictionary<string, Vector2>(mat.offsets);
		}

		public void SetColor(string name, Color color) { colors[name] = color; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material mat;
		public Material material { get => mat ??= new Material((Shader)null); set => mat = value; }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds;
		public Color[] colors = new Color[0];
		public Vector3[] normals = new Vector3[0];
		/// <summary>
		/// These arrays belong to the mesh itself, so changing an element changes the mesh. Unity's
		/// getters return copies, and only assigning the array back updates the mesh.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public int vertexCount => vertices.Length;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
