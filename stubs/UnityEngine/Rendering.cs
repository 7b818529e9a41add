// Stand-in for the Unity engine (cameras, renderers, meshes, textures, sprites, canvas): values
// only; nothing is drawn and texture pixels are blank.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture { get; set; }

		/// <summary>
		/// Draws nothing in this stub, while Unity renders the camera's view into its target.
		/// </summary>
		public void Render() { }
	}

	public class Canvas : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] materials { get; set; } = new Material[0];

		public Material material
		{
			get => materials.Length > 0 ? materials[0] : null;
			set => materials = new[] { value };
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Mesh : Object
	{
		public void CombineMeshes(CombineInstance[] combine) { }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class Material : Object { }

	public class Sprite : Object { }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		protected Texture() { }

		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		/// <summary>
		/// Returns the same short fixed bytes whatever the pixels, unlike Unity, which encodes the
		/// texture's contents.
		/// </summary>
		public byte[] EncodeToJPG() => new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 };

	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public int depth { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
	}
}
