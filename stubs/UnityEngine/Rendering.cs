// Plain stand-in for the game engine (the UnityEngine 4.x API), so that the game's scripts
// build and run under a host loop; not the engine itself. Rendering parts hold values only:
// nothing is drawn.
namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Shader shader;
		public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
	}

	public class Renderer : Component, ICopied
	{
		Material[] shared = { new Material() };
		/// <summary>
		/// Returns the first shared material itself; Unity's renderer.material first gives the
		/// renderer its own copy.
		/// </summary>
		public Material material { get { return shared[0]; } set { shared[0] = value; } }
		public Material[] materials { get { return shared; } set { shared = value; } }
		void ICopied.Copied() { shared = (Material[])shared.Clone(); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		public Vector3[] vertices { get { return (Vector3[])points.Clone(); } set { points = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
	}

	public class MeshFilter : Component, ICopied
	{
		Mesh own;
		public Mesh mesh { get { return own ?? (own = new Mesh()); } set { own = value; } }
		void ICopied.Copied() { if (own != null) own = new Mesh { vertices = own.vertices, uv = own.uv }; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;
	}

	public class Light : Behaviour { public float intensity = 1f; }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component { public bool emit = true; }
}
