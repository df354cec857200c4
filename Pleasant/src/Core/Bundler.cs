using System;
using System.Collections.Generic;
using System.Text;

namespace Pleasant.Core
{
	/// <summary>
	/// Provides a set of methods for bundling and unbundling byte arrays used in packet transmission
	/// and other serialization processes.
	/// </summary>
	public class Bundler
	{
		/// <summary>
		/// Bundles several byte arrays together into a single byte array.
		/// </summary>
		/// <param name="data">A series of byte arrays (should already be encoded correctly).</param>
		/// <returns>A byte array containing bundled byte arrays.</returns>
		public static byte[] Bundle(params byte[][] data)
		{
			// Layout: a 4-byte entry count, then per entry a 4-byte length followed by its bytes.
			// Two entries of 3 and 5 bytes give 4 + 7 + 9 = 20.
			int size = 4; // ints
			foreach (var bytes in data) {
				size += 4 + bytes.Length;
			}
			byte[] result = new byte[size];

			// The boolean passed to CoreConvert must match the one used in Unbundle or lengths are
			// misread.
			CoreConvert.GetBytes(data.Length, true).CopyTo(result, 0);
			{
				int index = 4;

				foreach (var bytes in data) {
					CoreConvert.GetBytes(bytes.Length, true).CopyTo(result, index);
					index += 4;
					bytes.CopyTo(result, index);
					index += bytes.Length;
				}

				return result;
			}
		}

		/// <summary>
		/// Bundles several strings together into a single bundle.
		/// </summary>
		/// <param name="data">Strings to bundle.</param>
		/// <returns>A byte array containing the bundled strings.</returns>
		public static byte[] Bundle(params string[] data)
		{
			byte[][] bytes = new byte[data.Length][];
			for (int i = 0; i < data.Length; i++) {
				// Strings are stored as UTF-8; a null element throws here.
				bytes[i] = Encoding.UTF8.GetBytes(data[i]);
			}
			return Bundle(bytes);
		}

		/// <summary>
		/// Unbundles a byte array containing concatenated byte arrays.
		/// </summary>
		/// <param name="bundle">A bundle of several byte arrays.</param>
		/// <returns>An array of byte arrays that have been unbundled.</returns>
		public static byte[][] Unbundle(byte[] bundle)
		{
			if (bundle.Length < 4) {
				throw new ArgumentException("Bundle is too short to contain an entry count.", "bundle");
			}
			int count = CoreConvert.GetInteger(bundle, 0, true);
			// Each entry needs at least its 4-byte length, so the count cannot exceed the
			// remaining bytes divided by 4; this also stops a huge count from allocating a large
			// array.
			if (count < 0 || count > (bundle.Length - 4) / 4) {
				throw new ArgumentException("Bundle entry count is out of range.", "bundle");
			}
			byte[][] result = new byte[count][];

			int index = 4;
			for (int i = 0; i < result.Length; i++) {
				if (bundle.Length - index < 4) {
					throw new ArgumentException("Bundle is truncated.", "bundle");
				}
				int length = CoreConvert.GetInteger(bundle, index, true);
				index += 4;
				// Rejects negative or overlong lengths before copying, so a corrupt bundle fails
				// with ArgumentException instead of reading past the end.
				if (length < 0 || length > bundle.Length - index) {
					throw new ArgumentException("Bundle entry length is out of range.", "bundle");
				}
				result[i] = CoreConvert.GetFragment(bundle, index, length);
				index += length;
			}

			return result;
		}
	}
}
