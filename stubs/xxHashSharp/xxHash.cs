// Replacement for xxHashSharp: 32-bit xxHash of a byte buffer, computed by System.IO.Hashing.XxHash32.
using System;
using System.IO.Hashing;

namespace xxHashSharp
{
	public static class xxHash
	{
		// len -1 hashes the whole buffer.
		public static uint CalculateHash(byte[] buf, int len = -1, uint seed = 0)
		{
			if (buf == null) throw new ArgumentNullException("buf");
			if (len > buf.Length) throw new ArgumentOutOfRangeException("len");
			if (len < 0) len = buf.Length;
			return XxHash32.HashToUInt32(new ReadOnlySpan<byte>(buf, 0, len), unchecked((int)seed));
		}
	}
}
