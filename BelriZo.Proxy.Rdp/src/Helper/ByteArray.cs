using System;
using System.Linq;

namespace BelriZo.Proxy.Rdp.Helper
{
	public static class ByteArray
	{
		public static byte[] Concatenate(params byte[][] arrays)
		{
			return arrays.SelectMany(a => a).ToArray();
		}

		/// <summary>
		/// Upper-case hex pairs without separators, e.g. "0A1B".
		/// </summary>
		public static string ToHexString(byte[] bytes)
		{
			return BitConverter.ToString(bytes).Replace("-", "");
		}
	}
}
