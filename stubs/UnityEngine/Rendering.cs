// Stand-in for Unity's renderers, materials, textures, UI, animation and audio: nothing is drawn or
// played here, but every value the game sets is kept and reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; protected set; } = 1;
		public virtual int height { get; protected set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D (int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

		public Color[] GetPixels () { return (Color[])pixels.Clone (); }
		public Color[] GetPixels (int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return block;
		}
		public void SetPixels (Color[] colors) { Array.Copy (colors, pixels, pixels.Length); }
		/// <summary>
		/// Apply does nothing in this stub, unlike Unity, where it uploads the changed pixels to
		/// the GPU.
		/// </summary>
		public void Apply () { }

		/// <summary>Reads the screen, which is blank (black) since nothing is drawn.</summary>
		public void ReadPixels (Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && y + destY < height; y++)
				for (int x = 0; x < (int)source.width && x + destX < width; x++)
					pixels[(y + destY) * width + x + destX] = Color.black;
		}

		/// <summary>An 8-bit RGBA PNG of the pixels.</summary>
		public byte[] EncodeToPNG ()
		{
			MemoryStream raw = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (raw, CompressionLevel.Fastest, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte (0);
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						foreach (float v in new[] { c.r, c.g, c.b, c.a }) z.WriteByte ((byte)Mathf.Round (Mathf.Clamp01 (v) * 255));
					}
				}
			MemoryStream png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk (png, "IHDR", Big (width), Big (height), new byte[] { 8, 6, 0, 0, 0 });
			Chunk (png, "IDAT", raw.ToArray ());
			Chunk (png, "IEND");
			return png.ToArray ();
		}

		static byte[] Big (int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk (Stream s, string type, params byte[][] parts)
		{
			List<byte> data = new List<byte> (System.Text.Encoding.ASCII.GetBytes (type));
			foreach (byte[] p in parts) data.AddRange (p);
			s.Write (Big (data.Count - 4));
			s.Write (data.ToArray ());
			uint crc = 0xffffffff;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write (Big ((int)~crc));
		}
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureScale = new Vector2 (1, 1);
		public int renderQueue = 2000;
		Dictionary<string, object> properties = new Dictionary<string, object> ();

		public Material () { }
		public Material (Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			renderQueue = source.renderQueue;
			properties = new Dictionary<string, object> (source.properties);
		}

		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public void SetTexture (string property, Texture texture) { properties[property] = texture; }
		public Texture GetTexture (string property) { return properties.TryGetValue (property, out object v) ? v as Texture : null; }
		public void SetColor (string property, Color value) { if (property == "_Color") color = value; else properties[property] = value; }
		public Color GetColor (string property) { return property == "_Color" ? color : properties.TryGetValue (property, out object v) ? (Color)v : Color.black; }
		public void SetFloat (string property, float value) { properties[property] = value; }
		public void SetTextureOffset (string property, Vector2 offset) { properties[property + "_Offset"] = offset; }
		public Vector2 GetTextureOffset (string property) { return properties.TryGetValue (property + "_Offset", out object v) ? (Vector2)v : new Vector2 (0, 0); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material shared;
		[NonSerialized] Material own;

		public Material sharedMaterial { get { return shared; } set { shared = value; own = null; } }
		/// <summary>This renderer's own copy of its material, made on first read.</summary>
		public Material material
		{
			get
			{
				if (own == null && shared != null) { own = new Material (shared) { name = shared.name + " (Instance)" }; shared = own; }
				return own;
			}
			set { sharedMaterial = value; }
		}
		/// <summary>
		/// This stub keeps one material, so the getter returns a one-element array and the setter
		/// uses only value[0]; Unity's materials holds every material slot on the renderer.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value[0]; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		/// <summary>
		/// This stub always holds eight weights, whatever the mesh; in Unity the count comes from
		/// the mesh's blend shapes.
		/// </summary>
		public float[] blendShapeWeights = new float[8];
		public float GetBlendShapeWeight (int index) { return blendShapeWeights[index]; }
		public void SetBlendShapeWeight (int index, float value) { blendShapeWeights[index] = value; }
	}

	public class TrailRenderer : Renderer { public float time = 5f; }

	public class Light : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

	/// <summary>Holds the parameters the game sets; no animation plays.</summary>
	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { bools[name] = value; }
		/// <summary>
		/// A name that was never set gives false here with no message, unlike Unity, which logs a
		/// warning for a parameter its controller lacks; this stub also accepts any name in
		/// SetBool.
		/// </summary>
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool v) && v; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays nothing; a clip counts as playing from Play until its length has passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float level = 1f;
		public float volume { get { return level; } set { level = Mathf.Clamp01 (value); } }
		public bool playOnAwake = true, loop;
		[NonSerialized] float playedAt = -1f;

		public void Play () { playedAt = Time.time; }
		public void PlayOneShot (AudioClip shot) { }
		public bool isPlaying { get { return playedAt >= 0 && clip != null && enabled && (loop || Time.time - playedAt < clip.length); } }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { public Sprite sprite; }
	/// <summary>
	/// In this stub, image is the Image on the button's own object; Unity's Selectable.image is its
	/// targetGraphic cast to Image, which may sit on another object.
	/// </summary>
	public class Button : Behaviour { public Image image { get { return GetComponent<Image> (); } } }
}
