using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Pleasant.Extensions;

namespace Pleasant.Security
{
    /// <summary>
    /// Handles symmetric encryption.
    /// </summary>
    /// <example>
    /// <code>
    /// var key = "I am your keeper";
    /// var word = "Secret Password";
    /// Console.WriteLine(word);
    /// 
    /// var encrypted = Encryption.EncryptToBytes(key, word);
    /// Console.WriteLine(encrypted.ToHex());
    /// 
    /// var decrypted = Encryption.DecryptToString(key, encrypted);
    /// Console.WriteLine(decrypted);
    /// </code>
    /// </example>
    public class Encryption
    {
        /// <summary>
        /// Encrypts the given data using AES (256 bit) encryption using the specified key.
        /// </summary>
        /// <param name="key">The secret key.</param>
        /// <param name="data">Value to encrypt.</param>
        public static byte[] EncryptToBytes(string key, byte[] data)
        {
            // A fresh random 8-byte salt is used for each call, so the same input encrypts
            // differently each time. The salt is stored in the clear at the front of the result.
            var salt = new byte[8];
            var rng = new RNGCryptoServiceProvider();
            rng.GetBytes(salt);

            using (var aes = new AesManaged())
            {
                aes.KeySize = 256;
                // Key and IV both come from one PBKDF2 stream with the default iteration count.
                // Taking the key before the IV is an order that decryption must repeat exactly.
                var rfc2898DeriveBytes = new Rfc2898DeriveBytes(key, salt);
                aes.Key = rfc2898DeriveBytes.GetBytes(aes.KeySize / 8);
                aes.IV = rfc2898DeriveBytes.GetBytes(aes.BlockSize / 8);

                using (var memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(data, 0, data.Length);
                    }

                    byte[] result = memoryStream.ToArray();
                    // Layout: 8 bytes of salt followed by the ciphertext. For example, 15 bytes of
                    // input give 8 + 16 = 24 bytes.
                    byte[] final = new byte[salt.Length + result.Length];

                    salt.CopyTo(final, 0);
                    result.CopyTo(final, salt.Length);

                    return final;
                }
            }
        }

        /// <summary>
        /// Encrypts the given data using AES (256 bit) encryption using the specified key.
        /// </summary>
        /// <param name="key">The secret key.</param>
        /// <param name="data">Value to encrypt.</param>
        public static byte[] EncryptToBytes(string key, string data)
        {
            return EncryptToBytes(key, Encoding.UTF8.GetBytes(data));
        }

        /// <summary>
        /// Encrypts the given data using AES (256 bit) encryption using the specified key.
        /// </summary>
        /// <param name="key">The secret key.</param>
        /// <param name="data">Value to encrypt.</param>
        public static string EncryptToString(string key, string data)
        {
            return Convert.ToBase64String(EncryptToBytes(key, data));
        }

        /// <summary>
        /// Encrypts the given data using AES (256 bit) encryption using the specified key.
        /// </summary>
        /// <param name="key">The secret key.</param>
        /// <param name="data">Value to encrypt.</param>
        public static string EncryptToString(string key, byte[] data)
        {
            return Convert.ToBase64String(EncryptToBytes(key, data));
        }

        /// <summary>
        /// Decrypts the given AES-encrypted data byte array using the specified key.
        /// </summary>
        /// <param name="key">The secret key.</param>
        /// <param name="data">Value to decrypt.</param>
        public static byte[] DecryptToBytes(string key, byte[] data)
        {
            var salt = new byte[8];
            // Input shorter than 8 bytes throws here, outside the try, instead of returning null.
            Array.Copy(data, salt, salt.Length);
            var compData = new byte[data.Length - salt.Length];
            Array.Copy(data, salt.Length, compData, 0, data.Length - salt.Length);

            using (var aes = new AesManaged())
            {
                try
                {
                    aes.KeySize = 256;
                    var rfc2898DeriveBytes = new Rfc2898DeriveBytes(key, salt);
                    aes.Key = rfc2898DeriveBytes.GetBytes(aes.KeySize / 8);
                    // Must derive the key and then the IV in the same order and lengths as
                    // EncryptToBytes.
                    aes.IV = rfc2898DeriveBytes.GetBytes(aes.BlockSize / 8);

                    using (var memoryStream = new MemoryStream())
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(compData, 0, compData.Length);
                        }

                        return memoryStream.ToArray();
                    }
                }
                catch (CryptographicException)
                {
                    // A wrong key or corrupt data usually shows up as a padding error and returns
                    // null. It is not guaranteed to be detected, because there is no integrity
                    // check.
                    return null;
                }
            }
        }

        /// <summary>
        /// Decrypts the given AES-encrypted base64-encoded data using the specified key.
        /// </summary>
        /// <param name="key">The secret key.</param>
        /// <param name="data">Value to decrypt.</param>
        public static byte[] DecryptToBytes(string key, string data)
        {
            return DecryptToBytes(key, Convert.FromBase64String(data));
        }

        /// <summary>
        /// Decrypts the given AES-encrypted base64-encoded data using the specified key.
        /// </summary>
        /// <param name="key">The secret key.</param>
        /// <param name="data">Value to decrypt.</param>
        public static string DecryptToString(string key, string data)
        {
            var decrypted = DecryptToBytes(key, data);
            if (decrypted == null)
                return null;
            return decrypted.ToStringUTF8();
        }

        /// <summary>
        /// Decrypts the given AES-encrypted data using the specified key.
        /// </summary>
        /// <param name="key">The secret key.</param>
        /// <param name="data">Value to decrypt.</param>
        public static string DecryptToString(string key, byte[] data)
        {
            var decrypted = DecryptToBytes(key, data);
            if (decrypted == null)
                return null;
            return decrypted.ToStringUTF8();
        }
    }
}
