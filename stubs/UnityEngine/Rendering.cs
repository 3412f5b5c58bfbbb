// Stand-in for the Unity engine's renderer, plain: textures keep their pixels (y from the bottom
// row up), the screen is blank, GUI.DrawTexture prints what it draws, a camera renders a blank
// image and hands it to its scripts' OnRenderImage, GL draws textured quads into the active
// render texture, and EncodeToPNG writes a real PNG through StbImageWriteSharp.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum ScaleMode { StretchToFill }

	public class Texture : Object
	{
		internal int width { get; }
		internal int height { get; }
		internal readonly Color[] pixels;

		protected Texture (int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>The pixel nearest to (u, v), each clamped to 0..1.</summary>
		internal Color Sample (float u, float v)
		{
			int x = (int)Mathf.Clamp (u * width, 0f, width - 1), y = (int)Mathf.Clamp (v * height, 0f, height - 1);
			return pixels [y * width + x];
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) : base (width, height) { }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) : base (width, height) { }

		public void SetPixel (int x, int y, Color color) { pixels [y * width + x] = color; }
		public void Apply () { }

		/// <summary>Copies a block of the active render texture, or of the blank screen when none is active.</summary>
		public void ReadPixels (Rect source, int destX, int destY)
		{
			var from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					pixels [(destY + y) * width + destX + x] = from == null ? new Color (0f, 0f, 0f)
						: from.pixels [((int)source.y + y) * from.width + (int)source.x + x];
		}

		public byte[] EncodeToPNG ()
		{
			var rgba = new byte[width * height * 4];
			for (int row = 0; row < height; row++)
				for (int x = 0; x < width; x++) {
					Color c = pixels [(height - 1 - row) * width + x];
					int i = (row * width + x) * 4;
					rgba [i] = Byte (c.r);
					rgba [i + 1] = Byte (c.g);
					rgba [i + 2] = Byte (c.b);
					rgba [i + 3] = Byte (c.a);
				}
			using (var stream = new MemoryStream ()) {
				new ImageWriter ().WritePng (rgba, width, height, ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray ();
			}
		}

		static byte Byte (float f) { return (byte)Mathf.Round (Mathf.Clamp01 (f) * 255f); }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture (int width, int height, int depth) : base (width, height) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();
		public Material (string shader) { name = shader; }
		public void SetTexture (string propertyName, Texture texture) { textures [propertyName] = texture; }
		/// <summary>The shader's one pass draws _MainTex as it is.</summary>
		public bool SetPass (int pass)
		{
			GL.texture = textures.TryGetValue ("_MainTex", out Texture t) ? t : null;
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public int eventMask = -1;
		public RenderTexture targetTexture;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get { return Engine.Live ().Where (go => go.CompareTag ("MainCamera")).Select (go => go.camera).FirstOrDefault (c => c != null && c.enabled); }
		}

		/// <summary>Renders the blank scene and hands it, with the target, to the scripts' OnRenderImage.</summary>
		public void Render ()
		{
			var previous = RenderTexture.active;
			var image = new RenderTexture (targetTexture != null ? targetTexture.width : Screen.width, targetTexture != null ? targetTexture.height : Screen.height, 24);
			foreach (var b in gameObject.components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (b, "OnRenderImage", image, targetTexture);
			RenderTexture.active = previous;
		}
	}

	public static class Graphics
	{
		/// <summary>Copies source into dest, stretched to fit.</summary>
		public static void Blit (Texture source, RenderTexture dest)
		{
			RenderTexture.active = dest;
			for (int y = 0; y < dest.height; y++)
				for (int x = 0; x < dest.width; x++)
					dest.pixels [y * dest.width + x] = source.Sample ((x + 0.5f) / dest.width, (y + 0.5f) / dest.height);
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; }

		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill)
		{
			Engine.Log (string.Format (System.Globalization.CultureInfo.InvariantCulture, "[gui] {0} ({1}, {2}, {3}, {4})",
				image == null ? "none" : image.name, position.x, position.y, position.width, position.height));
		}
	}

	/// <summary>Immediate mode drawing in the orthographic 0..1 square: quads textured by the last SetPass.</summary>
	public static class GL
	{
		public const int QUADS = 7;
		internal static Texture texture;
		static readonly List<(Vector2 uv, Vector2 at)> vertices = new List<(Vector2, Vector2)> ();
		static Vector2 uv;

		public static void PushMatrix () { }
		public static void PopMatrix () { }
		public static void LoadOrtho () { }
		public static void Begin (int mode) { vertices.Clear (); }
		public static void TexCoord2 (float x, float y) { uv = new Vector2 (x, y); }
		public static void Vertex3 (float x, float y, float z) { vertices.Add ((uv, new Vector2 (x, y))); }

		/// <summary>Fills each quad's box in the active render texture, its texture coordinates spread bilinearly from the corners.</summary>
		public static void End ()
		{
			var target = RenderTexture.active;
			for (int q = 0; q + 3 < vertices.Count && target != null && texture != null; q += 4) {
				var quad = vertices.Skip (q).Take (4).ToList ();
				float x0 = quad.Min (v => v.at.x), x1 = quad.Max (v => v.at.x), y0 = quad.Min (v => v.at.y), y1 = quad.Max (v => v.at.y);
				Vector2 Corner (float cx, float cy) { return quad.First (v => v.at.x == cx && v.at.y == cy).uv; }
				Vector2 a = Corner (x0, y0), b = Corner (x1, y0), c = Corner (x1, y1), d = Corner (x0, y1);
				for (int y = (int)(y0 * target.height); y < (int)(y1 * target.height); y++)
					for (int x = (int)(x0 * target.width); x < (int)(x1 * target.width); x++) {
						float s = ((x + 0.5f) / target.width - x0) / (x1 - x0), t = ((y + 0.5f) / target.height - y0) / (y1 - y0);
						float u = (a.x * (1 - s) + b.x * s) * (1 - t) + (d.x * (1 - s) + c.x * s) * t;
						float v = (a.y * (1 - s) + b.y * s) * (1 - t) + (d.y * (1 - s) + c.y * s) * t;
						target.pixels [y * target.width + x] = texture.Sample (u, v);
					}
			}
			vertices.Clear ();
		}
	}
}
