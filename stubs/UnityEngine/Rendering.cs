// Stand-in for the Unity engine (UnityEngine): rendering types, as inert data holders (nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}

	public enum TextureWrapMode
	{
		Clamp = 1
	}

	public enum FilterMode
	{
		Bilinear = 1
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3
	}

	public enum RenderingPath
	{
		Forward = 1
	}

	public enum TextAnchor
	{
		LowerCenter = 7
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color color = Color.white;
		public Shader shader;

		/// <summary>
		/// The contents text is ignored and a blank shader is made, whereas Unity built the
		/// material's shader from that source.
		/// </summary>
		public Material(string contents)
		{
			name = "Material";
			shader = new Shader();
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
			textures = new Dictionary<string, Texture>(source.textures);
			scales = new Dictionary<string, Vector2>(source.scales);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Texture mainTexture
		{
			get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { scales["_MainTex"] = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector2 v; return offsets.TryGetValue("_MainTex", out v) ? v : new Vector2(0f, 0f); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public bool SetPass(int pass)
		{
			// Always true in this stub; Unity returns false when the pass cannot be used for
			// drawing.
			return true;
		}
	}

	public class Texture : Object
	{
		public TextureWrapMode wrapMode;
		public FilterMode filterMode;
	}

	public class Texture2D : Texture
	{
		private readonly int w;
		private readonly int h;
		private readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		// Nothing is rendered: the active render texture's pixels are blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					if (destX + x < w && destY + y < h)
					{
						pixels[(destY + y) * w + destX + x] = Color.clear;
					}
				}
			}
		}

		/// <summary>
		/// Empty here, since there is no GPU copy to upload to, unlike Unity.
		/// </summary>
		public void Apply()
		{
		}

		// An RGBA PNG of the pixels (row 0 of the texture is the bottom one, as in Unity).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				for (int y = h - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < w; x++)
					{
						Color c = pixels[y * w + x];
						z.WriteByte(Byte(c.r));
						z.WriteByte(Byte(c.g));
						z.WriteByte(Byte(c.b));
						z.WriteByte(Byte(c.a));
					}
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)w);
			BigEndian(header, 4, (uint)h);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte Byte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}

		private static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
			{
				b[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			BigEndian(b, 8 + data.Length, ~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public readonly int width;
		public readonly int height;
		public bool useMipMap;

		/// <summary>
		/// The depth and format arguments are ignored, and width and height are fixed fields, while
		/// Unity keeps them as settable properties.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
		{
		}

		public bool Create()
		{
			// Always succeeds and allocates nothing, unlike Unity.
			return true;
		}
	}

	public class Sprite : Object
	{
		/// <summary>
		/// A plain field defaulting to a 64 by 64 rectangle at the origin, whereas Unity reads a
		/// sprite's read-only rectangle from its texture.
		/// </summary>
		public Rect textureRect = new Rect(0f, 0f, 64f, 64f);
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
		}

		public void MarkDynamic()
		{
		}
	}

	public class MeshFilter : Component
	{
		private Mesh meshAsset;

		public Mesh mesh
		{
			get
			{
				if (meshAsset == null)
				{
					meshAsset = new Mesh();
				}
				return meshAsset;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material shared;
		[NonSerialized]
		private bool instanced;

		// As Unity: the first read makes this renderer its own copy of the shared (or a default) material.
		public Material material
		{
			get
			{
				if (!instanced)
				{
					shared = shared != null ? new Material(shared) : new Material("Default");
					instanced = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				instanced = false;
			}
		}

		public Material sharedMaterial
		{
			get { return shared; }
			set
			{
				shared = value;
				instanced = false;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		private readonly List<Vector3> positions = new List<Vector3>();

		public void SetPosition(int index, Vector3 position)
		{
			while (positions.Count <= index)
			{
				positions.Add(Vector3.zero);
			}
			positions[index] = position;
		}
	}

	// Keeps where it has been over the last `time` seconds: its bounds cover that trail
	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		private readonly List<KeyValuePair<float, Vector3>> points = new List<KeyValuePair<float, Vector3>>();

		internal void Sample()
		{
			points.RemoveAll(p => p.Key < Time.time - time);
			if (time > 0f)
			{
				points.Add(new KeyValuePair<float, Vector3>(Time.time, transform.position));
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3 min = transform.position, max = transform.position;
				foreach (KeyValuePair<float, Vector3> p in points)
				{
					min = Vector3.Min(min, p.Value);
					max = Vector3.Max(max, p.Value);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderingPath renderingPath = RenderingPath.Forward;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public float pixelWidth { get { return rect.width * (targetTexture != null ? targetTexture.width : Screen.width); } }
		public float pixelHeight { get { return rect.height * (targetTexture != null ? targetTexture.height : Screen.height); } }

		public void CopyFrom(Camera other)
		{
			orthographicSize = other.orthographicSize;
			backgroundColor = other.backgroundColor;
			clearFlags = other.clearFlags;
			renderingPath = other.renderingPath;
			rect = other.rect;
			cullingMask = other.cullingMask;
			targetTexture = other.targetTexture;
		}

		/// <summary>
		/// Draws nothing and leaves targetTexture unchanged, while Unity renders the camera's view
		/// into it.
		/// </summary>
		public void Render()
		{
		}

		public void RenderWithShader(Shader shader, string replacementTag)
		{
		}
	}

	public static class GL
	{
		public const int QUADS = 7;

		/// <summary>
		/// Every GL call is empty in this stub, so immediate-mode drawing leaves no trace, unlike
		/// Unity.
		/// </summary>
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
	}

	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
		{
		}
	}
}
