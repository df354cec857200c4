// Stand-in for FP.Radius (not served here): User-Password hiding (RFC 2865 section 5.2).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace FP.Radius
{
    public static class Utils
    {
        /// <summary>
        /// The password padded with zeros to a multiple of 16 bytes, each 16 XORed with MD5(secret + the previous
        /// block), the request authenticator standing before the first.
        /// </summary>
        public static byte[] EncodePapPassword(byte[] password, byte[] authenticator, string sharedSecret)
        {
            var secret = Encoding.UTF8.GetBytes(sharedSecret);
            var result = new byte[Math.Max(16, (password.Length + 15) / 16 * 16)];
            Buffer.BlockCopy(password, 0, result, 0, password.Length);
            var previous = authenticator;
            using (var md5 = MD5.Create())
            {
                for (var block = 0; block < result.Length; block += 16)
                {
                    var b = md5.ComputeHash(secret.Concat(previous).ToArray());
                    for (var i = 0; i < 16; i++)
                        result[block + i] ^= b[i];
                    previous = result.Skip(block).Take(16).ToArray();
                }
            }
            return result;
        }
    }
}
