using System;
using System.Linq;
using System.Security.Cryptography;

namespace Pleasant.Core
{
	public static class Hashing
	{
		/// <summary>
		/// The caller owns the returned instance and disposes it.
		/// </summary>
		public static SHA512 CreateSHA512() => SHA512.Create();

		public static string SHA512Base64String(byte[] data)
		{
			using (var sha = CreateSHA512()) return Convert.ToBase64String(sha.ComputeHash(data));
		}

		public static byte[] SHA1Bytes(byte[] data)
		{
			using (var sha = SHA1.Create()) return sha.ComputeHash(data);
		}

		/// <summary>The SHA-1 hash as lower case hexadecimal.</summary>
		public static string SHA1String(byte[] data) => string.Concat(SHA1Bytes(data).Select(b => b.ToString("x2")));

		/// <summary>
		/// Base64 of the 20 byte SHA-1 digest is 28 characters.
		/// </summary>
		public static string SHA1Base64String(byte[] data) => Convert.ToBase64String(SHA1Bytes(data));
	}
}
