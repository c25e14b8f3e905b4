// Replacement for CLZF2: LZF compression (byte[] -> byte[]) in the plain LZF block format.
using System;
using System.IO;

// LZF stream, a run of chunks, each opened by a control byte:
//   000LLLLL                      literal run: L+1 bytes copied as they are (1..32)
//   LLLOOOOO [EEEEEEEE] OOOOOOOO  back reference: length L+2 (L 1..6), or 9+E when L is 7;
//                                 offset ((OOOOO << 8) | OOOOOOOO) + 1 bytes back (1..8192)
public static class CLZF2
{
	const int HashBits = 14;
	const int MaxLiteral = 32;
	const int MaxOffset = 1 << 13;
	const int MaxMatch = 7 + 255 + 2;

	public static byte[] Compress(byte[] input)
	{
		if (input == null) throw new ArgumentNullException("input");
		var output = new Output(input.Length / 2 + 16);
		var table = new int[1 << HashBits];
		for (int i = 0; i < table.Length; i++) table[i] = -1;

		int n = input.Length;
		int ip = 0;
		int literalStart = 0;
		while (ip < n)
		{
			if (ip + 2 < n)
			{
				int h = Hash(input, ip);
				int candidate = table[h];
				table[h] = ip;
				int offset = ip - candidate - 1;
				if (candidate >= 0 && offset < MaxOffset
					&& input[candidate] == input[ip]
					&& input[candidate + 1] == input[ip + 1]
					&& input[candidate + 2] == input[ip + 2])
				{
					int maxLength = Math.Min(MaxMatch, n - ip);
					int length = 3;
					while (length < maxLength && input[candidate + length] == input[ip + length]) length++;

					WriteLiterals(output, input, literalStart, ip);
					int code = length - 2;
					if (code < 7)
					{
						output.Add((byte)((code << 5) | (offset >> 8)));
					}
					else
					{
						output.Add((byte)((7 << 5) | (offset >> 8)));
						output.Add((byte)(code - 7));
					}
					output.Add((byte)(offset & 0xff));

					// Remember the positions inside the match too, so later repeats find them.
					for (int k = ip + 1; k < ip + length && k + 2 < n; k++) table[Hash(input, k)] = k;
					ip += length;
					literalStart = ip;
					continue;
				}
			}
			ip++;
			if (ip - literalStart == MaxLiteral)
			{
				WriteLiterals(output, input, literalStart, ip);
				literalStart = ip;
			}
		}
		WriteLiterals(output, input, literalStart, n);
		return output.ToArray();
	}

	public static byte[] Decompress(byte[] input)
	{
		if (input == null) throw new ArgumentNullException("input");
		var output = new Output(input.Length * 2 + 16);
		int ip = 0;
		while (ip < input.Length)
		{
			int control = input[ip++];
			if (control < 32)
			{
				int count = control + 1;
				if (ip + count > input.Length) throw new InvalidDataException("LZF: literal run past the end of the data");
				for (int i = 0; i < count; i++) output.Add(input[ip++]);
			}
			else
			{
				int length = control >> 5;
				if (length == 7)
				{
					if (ip >= input.Length) throw new InvalidDataException("LZF: truncated length");
					length += input[ip++];
				}
				length += 2;
				if (ip >= input.Length) throw new InvalidDataException("LZF: truncated offset");
				int back = (((control & 0x1f) << 8) | input[ip++]) + 1;
				int from = output.Count - back;
				if (from < 0) throw new InvalidDataException("LZF: reference before the start of the data");
				// Byte by byte: the source may overlap what is being written.
				for (int i = 0; i < length; i++) output.Add(output[from + i]);
			}
		}
		return output.ToArray();
	}

	static int Hash(byte[] data, int at)
	{
		int v = (data[at] << 16) | (data[at + 1] << 8) | data[at + 2];
		return (int)(((uint)v * 2654435761u) >> (32 - HashBits));
	}

	// Writes input[start..end) as literal runs of at most 32 bytes.
	static void WriteLiterals(Output output, byte[] input, int start, int end)
	{
		while (start < end)
		{
			int count = Math.Min(MaxLiteral, end - start);
			output.Add((byte)(count - 1));
			for (int i = 0; i < count; i++) output.Add(input[start + i]);
			start += count;
		}
	}

	// A growable byte buffer.
	class Output
	{
		byte[] data;
		public int Count;

		public Output(int capacity) { data = new byte[Math.Max(16, capacity)]; }

		public byte this[int index] { get { return data[index]; } }

		public void Add(byte b)
		{
			if (Count == data.Length) Array.Resize(ref data, data.Length * 2);
			data[Count++] = b;
		}

		public byte[] ToArray()
		{
			var result = new byte[Count];
			Array.Copy(data, result, Count);
			return result;
		}
	}
}
