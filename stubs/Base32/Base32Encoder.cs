// Stand-in for the Base32 library (not served here): RFC 4648 Base32 through Otp.NET's encoding.
using OtpNet;

namespace Base32
{
    public static class Base32Encoder
    {
        /// <summary>The bytes as Base32 text, padded with '=' to whole groups of eight.</summary>
        public static string Encode(byte[] data)
        {
            return Base32Encoding.ToString(data);
        }

        /// <summary>The bytes of Base32 text; trailing '=' are ignored.</summary>
        public static byte[] Decode(string text)
        {
            return Base32Encoding.ToBytes(text);
        }
    }
}
