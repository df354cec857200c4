using System;
using System.Security.Cryptography;

namespace Pleasant.Security
{
    /// <summary>
    /// Handles asymmetric encryption.
    /// </summary>
    /// <example>
    /// <code>
    /// string privateKeyXml, publicKeyXml;
    /// AsymmetricEncryption.GenerateKeys(out privateKeyXml, out publicKeyXml);
    /// Console.WriteLine(privateKeyXml);
    /// Console.WriteLine();
    /// Console.WriteLine(publicKeyXml);
    /// Console.WriteLine();
    /// 
    /// var word = "Secret Password";
    /// Console.WriteLine(word);
    /// 
    /// var encrypted = AsymmetricEncryption.EncryptToBytes(publicKeyXml, word.ToBytes());
    /// Console.WriteLine(encrypted.ToHex());
    /// 
    /// var decrypted = AsymmetricEncryption.DecryptToBytes(privateKeyXml, encrypted).ToStringUTF8();
    /// Console.WriteLine(decrypted);
    /// </code>
    /// </example>
    public class AsymmetricEncryption
    {
        /// <summary>
        /// Encrypts a value byte array using the given public RSA key.
        /// </summary>
        public static byte[] EncryptToBytes(string publicKeyXml, byte[] data)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(publicKeyXml);
            // true selects OAEP padding, so DecryptToBytes must also use OAEP. Data size is
            // limited by the key size.
            return rsa.Encrypt(data, true);
        }

        /// <summary>
        /// Decrypts a value byte array using the given private RSA key.
        /// </summary>
        public static byte[] DecryptToBytes(string privateKeyXml, byte[] data)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(privateKeyXml);
            return rsa.Decrypt(data, true);
        }

        /// <summary>
        /// Generates a random set of RSA strong public and private keys.
        /// </summary>
        public static void GenerateKeys(out string privateKeyXml, out string publicKeyXml)
        {
            // This is a 2048-bit key, while the other methods build providers with the default
            // size before importing XML.
            var rsa = new RSACryptoServiceProvider(2048);
            privateKeyXml = rsa.ToXmlString(true);
            publicKeyXml = rsa.ToXmlString(false);
        }

        /// <summary>
        /// Generates a random set of DSA keys.
        /// </summary>
        public static void GenerateShortKeys(out string privateKeyXml, out string publicKeyXml)
        {
            // DSA keys pair only with SignShort and VerifyShort. The RSA methods cannot load them.
            var dsa = new DSACryptoServiceProvider();
            privateKeyXml = dsa.ToXmlString(true);
            publicKeyXml = dsa.ToXmlString(false);
        }

        /// <summary>
        /// Sign a document using the given RSA private key and produce an RSA signature byte array.
        /// </summary>
        public static byte[] Sign(string privateKeyXml, byte[] data)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(privateKeyXml);
            // SHA-512 is used, and Verify must use the same hash, or every signature fails.
            return rsa.SignData(data, new SHA512Managed());
        }

        /// <summary>
        /// Sign a document using the given DSA private key and produce a small DSA signature byte array.
        /// </summary>
        public static byte[] SignShort(string privateKeyXml, byte[] data)
        {
            var dsa = new DSACryptoServiceProvider();
            dsa.FromXmlString(privateKeyXml);
            return dsa.SignData(data);
        }


        /// <summary>
        /// Sign a document using the given RSA private key and produce an RSA signature byte array.
        /// </summary>
        public static byte[] Sign(string privateKeyXml, byte[] data, object hashAlgorihm)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(privateKeyXml);
            return rsa.SignData(data, hashAlgorihm);
        }

        /// <summary>
        /// Verify a signature using an RSA public key.
        /// </summary>
        public static bool Verify(string publicKeyXml, byte[] signature, byte[] originalData)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(publicKeyXml);
            // A signature made by the hash-parameter overload of Sign with a different hash will
            // not verify here.
            return rsa.VerifyData(originalData, new SHA512Managed(), signature);
        }


        /// <summary>
        /// Verify a signature using a short DSA public key.
        /// </summary>
        public static bool VerifyShort(string publicKeyXml, byte[] signature, byte[] originalData)
        {
            var dsa = new DSACryptoServiceProvider();
            dsa.FromXmlString(publicKeyXml);
            return dsa.VerifyData(originalData, signature);
        }

        /// <summary>
        /// Verify a signature using an RSA public key.
        /// </summary>
        public static bool Verify(string publicKeyXml, byte[] signature, byte[] originalData, object hashAlgorithm)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(publicKeyXml);
            return rsa.VerifyData(originalData, hashAlgorithm, signature);
        }
    }
}
