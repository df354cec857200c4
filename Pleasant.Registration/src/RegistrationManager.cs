/*
 * Keeps a simpler registration in isolated storage: a two-line file holding the user info and then
 * a signature string of the kind TinyRegistration.CreateRegistrationKeySignature returns. Register
 * checks that signature against the user info with the given TinyRegistration and writes the file
 * only on success. IsRegistered re-reads both lines and verifies them again on every call.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace Pleasant.Registration
{
    /// <summary>
    /// Handles registering product using an RSA Public/Private Key pair.
    /// 
    /// Call Register with the user info and the registration key signature.
    /// If the signature verifies against the user info, the registration
    /// is saved to isolated storage.
    /// 
    /// </summary>
    public class RegistrationManager
    {
        private readonly TinyRegistration _Reg;

        //Needed for isolated storage.
        private readonly object _AssemblyIdentity;
        private readonly string _KeyFileName;

        public RegistrationManager(TinyRegistration reg, object assemblyIdentity, string keyFileName)
        {
            _Reg = reg;
            _AssemblyIdentity = assemblyIdentity;
            _KeyFileName = keyFileName;
        }

        public bool IsRegistered()
        {
            var file = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, 
                _AssemblyIdentity);

            IsolatedStorageFileStream fs;
            try
            {
                fs = new IsolatedStorageFileStream(_KeyFileName, FileMode.Open, file);
            }
            catch (FileNotFoundException)
            {
                file.Close();
                file.Dispose();
                // A missing file means not registered.
                return false;
            }

            var sr = new StreamReader(fs);
            // The order must match SaveRegistration: user info on the first line, signature on the
            // second. A missing line reads as null.
            string userInfo = sr.ReadLine();
            string regKey = sr.ReadLine();

            sr.Close();
            file.Close();
            file.Dispose();

            // Verification runs on each call, so a changed user info line no longer matches its
            // signature and gives false.
            return _Reg.VerifyRegistrationKeySignature(regKey, userInfo);
        }

        protected void SaveRegistration(string userInfo, string regKey)
        {
            var file = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, 
                _AssemblyIdentity);
            // FileMode.Create replaces any earlier registration.
            var fs = new IsolatedStorageFileStream(_KeyFileName, FileMode.Create, file);
            var sw = new StreamWriter(fs);
            sw.WriteLine(userInfo);
            sw.WriteLine(regKey);

            sw.Close();
            file.Close();
            file.Dispose();
        }

        public bool Register(string userInfo, string regKey)
        {
            bool verified = _Reg.VerifyRegistrationKeySignature(regKey, userInfo);

            if (verified)
            {
                // Nothing is written for an unverified key, so an earlier saved registration stays
                // in place.
                SaveRegistration(userInfo, regKey);
            }

            return verified;
        }
    }
}
