using System;

namespace Pleasant.Security
{
    /// <summary>
    /// Handles encypted obfuscation of data.
    /// </summary>
    /// <example>
    /// <code>
    /// var word = "Secret Password";
    /// Console.WriteLine(word);
    /// 
    /// var obfuscated = Obfuscation.ObfuscateToBytes(word);
    /// Console.WriteLine(obfuscated.ToHex());
    /// 
    /// var deobfuscated = Obfuscation.DeobfuscateToString(obfuscated);
    /// Console.WriteLine(deobfuscated);
    /// </code>
    /// </example>
    public class Obfuscation
    {
        private const string ObfuscationKey = "OBFUSCATION-KEY-PLACEHOLDER";

        /// <summary>
        /// Obfuscates data using AES (256 bit) encryption.
        /// </summary>
        public static byte[] ObfuscateToBytes(byte[] data)
        {
            // Every caller shares one fixed key, so the output only hides data; anyone with this
            // key can reverse it.
            return Encryption.EncryptToBytes(ObfuscationKey, data);
        }

        /// <summary>
        /// Obfuscates data using AES (256 bit) encryption.
        /// </summary>
        public static byte[] ObfuscateToBytes(string data)
        {
            return Encryption.EncryptToBytes(ObfuscationKey, data);
        }

        /// <summary>
        /// Obfuscates data using AES (256 bit) encryption.
        /// </summary>
        public static string ObfuscateToString(byte[] data)
        {
            return Encryption.EncryptToString(ObfuscationKey, data);
        }

        /// <summary>
        /// Obfuscates data using AES (256 bit) encryption.
        /// </summary>
        public static string ObfuscateToString(string data)
        {
            return Encryption.EncryptToString(ObfuscationKey, data);
        }

        /// <summary>
        /// Restores obfuscated data using AES (256 bit) encryption.
        /// </summary>
        public static byte[] DeobfuscateToBytes(byte[] data)
        {
            // Returns null when decryption fails, and callers must handle that.
            return Encryption.DecryptToBytes(ObfuscationKey, data);
        }

        /// <summary>
        /// Restores obfuscated data using AES (256 bit) encryption.
        /// </summary>
        public static byte[] DeobfuscateToBytes(string data)
        {
            return Encryption.DecryptToBytes(ObfuscationKey, data);
        }

        /// <summary>
        /// Restores obfuscated data using AES (256 bit) encryption.
        /// </summary>
        public static string DeobfuscateToString(byte[] data)
        {
            return Encryption.DecryptToString(ObfuscationKey, data);
        }

        /// <summary>
        /// Restores obfuscated data using AES (256 bit) encryption.
        /// </summary>
        public static string DeobfuscateToString(string data)
        {
            return Encryption.DecryptToString(ObfuscationKey, data);
        }
    }
}
