using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.DevTunnels.Ssh.Algorithms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace BelriZo.Proxy.Ssh
{
    /// <summary>
    /// The proxy's server key is an RSA private key in PEM, the form "ssh-keygen -m PEM" writes, so an
    /// administrator may also paste one in. Its fingerprints are those SSH clients show for the public key.
    /// </summary>
    public static class SshHelpers
    {
        public static string GenerateNewServerKey()
        {
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                var writer = new StringWriter();
                new PemWriter(writer).WriteObject(DotNetUtilities.GetRsaKeyPair(rsa).Private);
                return writer.ToString();
            }
        }

        public static Rsa.KeyPair LoadServerKey(string serverKey)
        {
            var pem = new PemReader(new StringReader(serverKey)).ReadObject();
            // "RSA PRIVATE KEY" reads as a key pair, "PRIVATE KEY" (PKCS#8) as the private key alone.
            var privateKey = pem is AsymmetricCipherKeyPair pair ? pair.Private : (AsymmetricKeyParameter)pem;
            var key = new Rsa.KeyPair();
            key.ImportParameters(DotNetUtilities.ToRSAParameters((RsaPrivateCrtKeyParameters)privateKey));
            return key;
        }

        /// <summary>
        /// Empty for a server that has no key yet.
        /// </summary>
        public static string CalculateFingerprintMD5(this string serverKey)
        {
            using (var md5 = MD5.Create())
            {
                return CalculateFingerprint(serverKey, md5);
            }
        }

        public static string CalculateFingerprintSHA1(this string serverKey)
        {
            using (var sha1 = SHA1.Create())
            {
                return CalculateFingerprint(serverKey, sha1);
            }
        }

        private static string CalculateFingerprint(string serverKey, HashAlgorithm hash)
        {
            if (string.IsNullOrWhiteSpace(serverKey))
            {
                return string.Empty;
            }
            using (var key = LoadServerKey(serverKey))
            {
                var digest = hash.ComputeHash(key.GetPublicKeyBytes(key.KeyAlgorithmName).ToArray());
                return string.Join(":", digest.Select(b => b.ToString("x2")));
            }
        }
    }
}
