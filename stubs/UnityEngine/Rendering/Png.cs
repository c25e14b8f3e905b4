// Engine stand-in: a small PNG writer and reader for Texture2D. Writes 8-bit RGBA, filter 0, zlib
// data with CRCs; reads 8-bit grey, grey+alpha, RGB, RGBA and palette images (no interlace) with
// filters 0-4. Texture rows go from the bottom up, PNG rows from the top down.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	internal static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] crcTable;

		public static byte[] Encode(int width, int height, Color32[] pixels)
		{
			// Raw scanlines: a filter byte (0) then RGBA for each pixel, top row first.
			byte[] raw = new byte[height * (1 + width * 4)];
			int at = 0;
			for (int row = 0; row < height; row++)
			{
				raw[at++] = 0;
				int y = height - 1 - row;
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw[at++] = c.r;
					raw[at++] = c.g;
					raw[at++] = c.b;
					raw[at++] = c.a;
				}
			}

			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				z.Write(raw, 0, raw.Length);
			}

			MemoryStream png = new MemoryStream();
			png.Write(Signature, 0, Signature.Length);
			byte[] header = new byte[13];
			WriteUInt(header, 0, (uint)width);
			WriteUInt(header, 4, (uint)height);
			header[8] = 8;      // bit depth
			header[9] = 6;      // colour type: RGBA
			header[10] = 0;     // compression
			header[11] = 0;     // filter method
			header[12] = 0;     // no interlace
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Null when the data is not a PNG this reader handles.
		public static Color32[] Decode(byte[] data, out int width, out int height, out bool hasAlpha)
		{
			width = 0;
			height = 0;
			hasAlpha = false;
			// Unity's LoadImage also accepts JPEG data; here anything that does not start with the
			// PNG signature gives null, so LoadImage returns false.
			if (data == null || data.Length < Signature.Length) return null;
			for (int i = 0; i < Signature.Length; i++) if (data[i] != Signature[i]) return null;

			int bitDepth = 0, colorType = -1, interlace = 0;
			byte[] palette = null;
			byte[] paletteAlpha = null;
			MemoryStream idat = new MemoryStream();
			int pos = Signature.Length;
			while (pos + 12 <= data.Length)
			{
				int length = (int)ReadUInt(data, pos);
				string type = Encoding.ASCII.GetString(data, pos + 4, 4);
				int body = pos + 8;
				if (length < 0 || body + length + 4 > data.Length) return null;
				if (Crc(data, pos + 4, length + 4) != ReadUInt(data, body + length)) return null;
				if (type == "IHDR")
				{
					width = (int)ReadUInt(data, body);
					height = (int)ReadUInt(data, body + 4);
					bitDepth = data[body + 8];
					colorType = data[body + 9];
					interlace = data[body + 12];
				}
				else if (type == "PLTE")
				{
					palette = new byte[length];
					Array.Copy(data, body, palette, 0, length);
				}
				else if (type == "tRNS")
				{
					paletteAlpha = new byte[length];
					Array.Copy(data, body, paletteAlpha, 0, length);
				}
				else if (type == "IDAT")
				{
					idat.Write(data, body, length);
				}
				else if (type == "IEND")
				{
					break;
				}
				pos = body + length + 4;
			}
			if (width <= 0 || height <= 0 || bitDepth != 8 || interlace != 0) return null;

			int channels;
			switch (colorType)
			{
				case 0: channels = 1; break;
				case 2: channels = 3; break;
				case 3: channels = 1; if (palette == null) return null; break;
				case 4: channels = 2; break;
				case 6: channels = 4; break;
				default: return null;
			}
			hasAlpha = colorType == 4 || colorType == 6 || (colorType == 3 && paletteAlpha != null);

			int stride = width * channels;
			byte[] raw = new byte[height * (stride + 1)];
			try
			{
				idat.Position = 0;
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
				{
					int read = 0;
					while (read < raw.Length)
					{
						int n = z.Read(raw, read, raw.Length - read);
						if (n <= 0) return null;
						read += n;
					}
				}
			}
			catch (InvalidDataException)
			{
				return null;
			}

			byte[] current = new byte[stride];
			byte[] previous = new byte[stride];
			Color32[] pixels = new Color32[width * height];
			for (int row = 0; row < height; row++)
			{
				int start = row * (stride + 1);
				int filter = raw[start];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? current[i - channels] : 0;
					int b = previous[i];
					int c = i >= channels ? previous[i - channels] : 0;
					int x = raw[start + 1 + i];
					switch (filter)
					{
						case 0: break;
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) / 2; break;
						case 4: x += Paeth(a, b, c); break;
						default: return null;
					}
					current[i] = (byte)x;
				}

				int y = height - 1 - row;
				for (int px = 0; px < width; px++)
				{
					int o = px * channels;
					Color32 color;
					switch (colorType)
					{
						case 0: color = new Color32(current[o], current[o], current[o], 255); break;
						case 2: color = new Color32(current[o], current[o + 1], current[o + 2], 255); break;
						case 3:
							int index = current[o];
							if (index * 3 + 2 >= palette.Length) return null;
							byte alpha = paletteAlpha != null && index < paletteAlpha.Length ? paletteAlpha[index] : (byte)255;
							color = new Color32(palette[index * 3], palette[index * 3 + 1], palette[index * 3 + 2], alpha);
							break;
						case 4: color = new Color32(current[o], current[o], current[o], current[o + 1]); break;
						default: color = new Color32(current[o], current[o + 1], current[o + 2], current[o + 3]); break;
					}
					pixels[y * width + px] = color;
				}

				byte[] swap = previous;
				previous = current;
				current = swap;
			}
			return pixels;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a);
			int pb = Math.Abs(p - b);
			int pc = Math.Abs(p - c);
			if (pa <= pb && pa <= pc) return a;
			if (pb <= pc) return b;
			return c;
		}

		static void WriteChunk(Stream stream, string type, byte[] body)
		{
			byte[] chunk = new byte[body.Length + 12];
			WriteUInt(chunk, 0, (uint)body.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			Array.Copy(body, 0, chunk, 8, body.Length);
			WriteUInt(chunk, 8 + body.Length, Crc(chunk, 4, body.Length + 4));
			stream.Write(chunk, 0, chunk.Length);
		}

		static void WriteUInt(byte[] buffer, int at, uint value)
		{
			buffer[at] = (byte)(value >> 24);
			buffer[at + 1] = (byte)(value >> 16);
			buffer[at + 2] = (byte)(value >> 8);
			buffer[at + 3] = (byte)value;
		}

		static uint ReadUInt(byte[] buffer, int at)
		{
			return (uint)(buffer[at] << 24 | buffer[at + 1] << 16 | buffer[at + 2] << 8 | buffer[at + 3]);
		}

		// CRC-32 (polynomial 0xEDB88320) over type and data, as PNG chunks use.
		static uint Crc(byte[] buffer, int start, int count)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
