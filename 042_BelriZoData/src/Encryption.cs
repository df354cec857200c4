using System;
using MelveTec;
using Pleasant.Security;

namespace BelriZo.Data
{
	public class Encryption
	{
	    /// <summary>
	    /// Cached per thread, so each thread reads the key from the database once, on its first
	    /// encrypt or decrypt.
	    /// </summary>
	    [ThreadStatic] private static string _masterKey;

        public static void CreateMasterKey()
        {
            using (var scope = new DataScope())
            {
                var masterKey = scope.Repository.SingleOrNew<IMasterKey>();
                using (var aesManaged = new System.Security.Cryptography.AesManaged())
                {
                    // Clears only the calling thread's cache; other threads keep the key they
                    // already read.
                    _masterKey = null;
                    aesManaged.GenerateKey();
                    masterKey.MasterKey = Convert.ToBase64String(aesManaged.Key);
                }
                // SingleOrNew means one key record is kept and overwritten, not added.
                scope.Repository.SaveAndFlush(masterKey);
            }
        }
        public static byte[] Encrypt(string plainText)
        {
            return Pleasant.Security.Encryption.EncryptToBytes(GetMasterKey(), plainText);
        }

        public static string Decrypt(byte[] cipherText)
        {
            return Pleasant.Security.Encryption.DecryptToString(GetMasterKey(), cipherText);            
        }

        private static string GetMasterKey()
	    {
	        // Keeps the key cached after the first read; Single expects exactly one key record.
	        if(_masterKey == null)
                using (var scope = new DataScope())
                {
                    _masterKey = scope.Repository.Single<IMasterKey>().MasterKey;
                }
            return _masterKey;
        }
    }
}
