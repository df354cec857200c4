using System;
using System.Linq;

namespace Pleasant.Conversion
{
	public static class ByteArrayConverter
	{
		/// <summary>The bytes written as hexadecimal digits, two a byte.</summary>
		public static byte[] FromHexString(string hex) =>
			Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
	}
}
