// Stands in for Unity's art assets (Sprite, Texture, Texture2D, RenderTexture, Material,
// TextureFormat, Bounds): blank objects that keep the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Vector3 size { get { return extents * 2f; } }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);
		public Texture2D texture { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds { get { return new Bounds { extents = new Vector3(rect.width / pixelsPerUnit / 2f, rect.height / pixelsPerUnit / 2f, 0) }; } }

		/// <summary>Like Unity: throws when the texture is missing or the rect lies outside it.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null) throw new ArgumentNullException(nameof(texture));
			if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
				throw new ArgumentException("Could not create sprite: the rect lies outside the texture.");
			return new Sprite { rect = rect, texture = texture, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}

	public class Texture : Object
	{
		// The textures made and not destroyed yet (Resources.FindObjectsOfTypeAll): as in Unity, one
		// stays loaded until it is destroyed.
		internal static readonly List<Texture> s_loaded = new List<Texture>();

		public Texture() { s_loaded.RemoveAll(t => t.m_destroyed); s_loaded.Add(this); }

		public virtual int width { get; set; } = 8;
		public virtual int height { get; set; } = 8;
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		/// <summary>Nothing is rendered, so the pixels read stay black.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>A black RGB PNG of the texture's size.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			var ihdr = new List<byte>();
			ihdr.AddRange(BigEndian(width)); ihdr.AddRange(BigEndian(height));
			ihdr.AddRange(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			s.Write(BigEndian(data.Length), 0, 4);
			var td = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) td[i] = (byte)type[i];
			Array.Copy(data, 0, td, 4, data.Length);
			s.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian((int)~crc), 0, 4);
		}

		// The size from a PNG or JPEG header; any other bytes give Unity's 8x8 "unknown" texture.
		internal static Texture2D FromImageBytes(byte[] b)
		{
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			for (int i = 2; b.Length > 3 && b[0] == 0xFF && b[1] == 0xD8 && i + 9 < b.Length;)
			{
				if (b[i] != 0xFF) break;
				int marker = b[i + 1], len = b[i + 2] << 8 | b[i + 3];
				if (marker >= 0xC0 && marker <= 0xC3) return new Texture2D(b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
				i += 2 + len;
			}
			return new Texture2D(8, 8);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { return m_floats.TryGetValue(name, out var v) ? v : 0f; }
		internal Material Copy() { var m = new Material { name = name + " (Instance)" }; foreach (var kv in m_floats) m.m_floats[kv.Key] = kv.Value; return m; }
	}
}
