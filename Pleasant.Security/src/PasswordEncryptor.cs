using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace Pleasant.Security
{
    /// <summary>
    /// Password encryptor.  Salted and hashed.  May be used for server-side password
    /// storage, but should not be used for protecting stored secrets.
    /// </summary>
    /// <example>
    /// string password = "MyPassword";
    /// string passwordHash = PasswordEncryptor.CreatePasswordHash(password); // on registration or new password
    /// Assert.That(PasswordEncryptor.CheckPassword(password, passwordHash)); // the user is authenticated if true
    /// </example>
    public static class PasswordEncryptor
    {
        /// <summary>
        /// Creates a password hash with an 8-byte salt.
        /// </summary>
        /// <param name="password">The password to hash.</param>
        /// <returns>The base-64 string of salt + hashed salt-prepended password.</returns>
        public static string CreatePasswordHash(string password)
        {
            return CreatePasswordHash(password, 8);
        }

        /// <summary>
        /// Creates a password hash.
        /// </summary>
        /// <param name="password">The password to hash.</param>
        /// <param name="saltLength">Salt length.</param>
        /// <returns>The base-64 string of salt + hashed salt-prepended password.</returns>
        public static string CreatePasswordHash(string password, int saltLength)
        {
            byte[] salt = CreateRandomSalt(saltLength);
            byte[] passwordHashCode = GetPasswordHashCode(password, salt);
            // Output is the salt followed by the 64-byte SHA-512 hash, Base64-encoded. With the
            // default 8-byte salt this is 72 bytes, or 96 characters.
            return Convert.ToBase64String(salt.Concat(passwordHashCode).ToArray());
        }

        private static byte[] GetPasswordHashCode(string password, byte[] salt)
        {
            var passwordBytes = Encoding.UTF8.GetBytes(password);

            var saltPassword = salt.Concat(passwordBytes).ToArray();

            // A single unstretched SHA-512 over the salt followed by the password bytes.
            return SHA512.Create().ComputeHash(saltPassword);
        }

        private static byte[] CreateRandomSalt(int Length)
        {
            // Zero is allowed and gives an empty salt.
            if (Length < 0)
                throw new Exception("Can not create a negative length salt.");

            byte[] salt = new byte[Length];
            RNGCryptoServiceProvider saltGenerator = new RNGCryptoServiceProvider();
            saltGenerator.GetBytes(salt);
            return salt;
        }

        /// <summary>
        /// Authenticates a password by comparing its salted hash with the given password hash.
        /// </summary>
        /// <returns>True if the hash of the password matches the given password hash.</returns>
        public static bool CheckPassword(string passwordToCheck, string passwordHash)
        {
            return CheckPassword(passwordToCheck, passwordHash, 8);
        }

        /// <summary>
        /// Authenticates a password by comparing its salted hash with the given password hash.
        /// </summary>
        /// <returns>True if the hash of the password matches the given password hash.</returns>
        public static bool CheckPassword(string passwordToCheck, string passwordHash, int saltLength)
        {
            byte[] hashBytes = Convert.FromBase64String(passwordHash);
            // saltLength must match the value used when the hash was made, or the split lands in
            // the wrong place and the check fails. A value larger than the decoded length throws.
            byte[] saltBytes = new byte[saltLength];
            byte[] passHashBytes = new byte[hashBytes.Length - saltLength];
            Buffer.BlockCopy(hashBytes, 0, saltBytes, 0, saltLength);
            Buffer.BlockCopy(hashBytes, saltLength, passHashBytes, 0, passHashBytes.Length);

            var passCodeBytes = GetPasswordHashCode(passwordToCheck, saltBytes);

            var attemptHash = Convert.ToBase64String(passCodeBytes);
            // Compares the Base64 strings of the two hashes, which is the same as comparing the
            // bytes.
            return attemptHash == Convert.ToBase64String(passHashBytes);
        }
    }
}
