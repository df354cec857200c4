using System;
using MelveTec;
using Pleasant.Security;

namespace BelriZo.Data
{
	public class Encryption
	{
	    /// <summary>
	    /// Cached per thread, so each thread reads the key from the database on its first
	    /// encrypt or decrypt, and again after a new key is created.
	    /// </summary>
	    [ThreadStatic] private static string _masterKey;
	    [ThreadStatic] private static int _masterKeyVersion;
	    private static int _currentMasterKeyVersion;

        public static void CreateMasterKey()
        {
            using (var scope = new DataScope())
            {
                var masterKey = scope.Repository.SingleOrNew<IMasterKey>();
                using (var aesManaged = new System.Security.Cryptography.AesManaged())
                {
                    // Clears the calling thread's cache; other threads reload the key once the
                    // version below changes.
                    _masterKey = null;
                    aesManaged.GenerateKey();
                    masterKey.MasterKey = Convert.ToBase64String(aesManaged.Key);
                }
                // SingleOrNew means one key record is kept and overwritten, not added.
                scope.Repository.SaveAndFlush(masterKey);
                System.Threading.Interlocked.Increment(ref _currentMasterKeyVersion);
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
	        // Keeps the key cached until a new key is created; Single expects exactly one key record.
	        var version = System.Threading.Thread.VolatileRead(ref _currentMasterKeyVersion);
	        if(_masterKey == null || _masterKeyVersion != version)
                using (var scope = new DataScope())
                {
                    _masterKey = scope.Repository.Single<IMasterKey>().MasterKey;
                    _masterKeyVersion = version;
                }
            return _masterKey;
        }
    }
}
