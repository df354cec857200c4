/*
 * Formats bytes as backslash-escaped hex pairs, so bytes 0x0A and 0xFF become \0a\ff; the GUID
 * overload formats the GUID's byte array.
 */
using System;
using System.Text;

namespace BeltaTor.Extensions
{
    /// <summary>
    /// Converts a GUID to its string representation in hexadecimal format.
    /// </summary>
    internal static class HexStringExtensions
    {
        public static string ToHexString(this Guid guid)
        {
            // ToByteArray puts the first three GUID groups in little-endian order, so the output
            // order differs from the GUID's usual text.
            return ToHexString(guid.ToByteArray());
        }

        public static string ToHexString(this byte[] byteArray)
        {
            // Each byte yields exactly three characters, so the buffer never grows.
            var sb = new StringBuilder(byteArray.Length * 3);
            foreach (var b in byteArray)
            {
                sb.AppendFormat(@"\{0:x2}", b);
            }

            return sb.ToString();
        }
    }
}
