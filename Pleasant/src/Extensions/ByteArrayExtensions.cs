using Pleasant.Core;

namespace Pleasant.Extensions
{
    /// <summary>
    /// Thin forwards to Pleasant.Core, so the calls read as methods on the data.
    /// </summary>
    public static class ByteArrayExtensions
    {
        public static byte[] SHA1Bytes(this byte[] data) => Hashing.SHA1Bytes(data);

        /// <summary>
        /// A SHA-1 digest is 20 bytes, whose Base64 form is 28 characters ending in "=".
        /// </summary>
        public static string SHA1Base64String(this byte[] data) => Hashing.SHA1Base64String(data);

        /// <summary>See <see cref="Bundler.Bundle(byte[][])"/>.</summary>
        public static byte[] Bundle(this byte[][] data) => Bundler.Bundle(data);

        public static byte[] Bundle(this string[] data) => Bundler.Bundle(data);

        public static byte[][] Unbundle(this byte[] bundle) => Bundler.Unbundle(bundle);

        /// <summary>The bytes as ISO 8859-1 text: each byte one character.</summary>
        public static string ToString8859(this byte[] data) => System.Text.Encoding.GetEncoding("iso-8859-1").GetString(data);
    }
}
