// Stand-in for Unity's asset types AudioClip, Material, Texture, Texture2D, TextAsset (UnityEngine), see README.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public class Material : Object { }

	public class Texture : Object { }

	// Keeps the image bytes it was loaded from; its size is read from a PNG header. EncodeToPNG gives those PNG bytes back,
	// or a blank (transparent) PNG of the texture's size.
	public sealed class Texture2D : Texture
	{
		int w, h;
		byte[] png;

		public Texture2D(int width, int height) { w = width; h = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 4) return false;
			bool isPng = data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			// A JPEG is accepted without being decoded, so width and height keep their old values
			// and EncodeToPNG later gives a blank image; Unity decodes it and resizes the texture
			// to it.
			bool isJpg = data[0] == 0xFF && data[1] == 0xD8;
			if (!isPng && !isJpg) return false;
			if (isPng)
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				png = (byte[])data.Clone();
			}
			else png = null;
			return true;
		}

		public byte[] EncodeToPNG()
		{
			if (png != null) return (byte[])png.Clone();
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + 4 * Math.Max(w, 0)];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream o = new MemoryStream();
			o.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Be(ihdr, 0, w); Be(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(o, "IHDR", ihdr);
			Chunk(o, "IDAT", raw.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}

		static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(MemoryStream o, string type, byte[] data)
		{
			byte[] head = new byte[8];
			Be(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			o.Write(head, 0, 8);
			o.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			Be(c, 0, (int)~crc);
			o.Write(c, 0, 4);
		}
	}

	public class TextAsset : Object
	{
		readonly string m_text;
		internal TextAsset() : this("") { }
		public TextAsset(string text) { m_text = text ?? ""; }
		public string text { get { return m_text; } }
		public override string ToString() { return m_text; }
	}
}
