using System.IO;
using System.IO.IsolatedStorage;

namespace Pleasant.Security
{
    /// <summary>
    /// A registration management class.
    /// </summary>
    public class RegistrationManager
    {
        private readonly TinyRegistration _Reg;
        private readonly object _AssemblyIdentity;
        private readonly string _KeyFileName;

        /// <summary>
        /// Instantiate a registration manager.
        /// </summary>
        /// <example>
        /// string privateKeyXml, publicKeyXml;
        /// AsymmetricEncryption.GenerateShortKeys(out privateKeyXml, out publicKeyXml); // Do this once, store the private key secretly and the public key in the client source code.
        /// TinyRegistration reg = new TinyRegistration(privateKeyXml, publicKeyXml); // Instantiate this tiny registration object with the both the private and public keys.
        /// 
        /// string regKey = reg.CreateRegistrationKeySignature(userInfo, applicationExpiry); // Create a new registration key with some user info, like name and email.
        /// RegistrationManager regmgr = new RegistrationManager(reg, new Url("Example.App.1.0.0.0"), "example.reg"); // Instantiate a registration object with the "example.app.1.0.0.0" URL and "example.reg" settings filename.
        /// bool isRegistered = regmgr.IsRegistered();
        /// </example>
        public RegistrationManager(TinyRegistration reg, object assemblyIdentity, string keyFileName)
        {
            _Reg = reg;
            _AssemblyIdentity = assemblyIdentity;
            _KeyFileName = keyFileName;
        }

        /// <summary>
        /// Check the stored registration key against the public key.
        /// </summary>
        public bool IsRegistered()
        {
            // The user and assembly scope, with the given identity, must match what
            // SaveRegistration used, or the stored key will not be found.
            IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
            IsolatedStorageFileStream storeStream;
            try
            {
                storeStream = new IsolatedStorageFileStream(_KeyFileName, FileMode.Open, storeFile);
            }
            catch (FileNotFoundException)
            {
                storeFile.Close();
                storeFile.Dispose();
                // No saved key file means the application is not registered. Other IO errors are
                // not caught.
                return false;
            }
            StreamReader reader = new StreamReader(storeStream);
            // The layout is two lines: user info, then the key. A short file leaves regKey null,
            // which is handed on to verification as it is.
            string userInfo = reader.ReadLine();
            string regKey = reader.ReadLine();

            reader.Close();
            storeFile.Close();
            storeFile.Dispose();
            // The key is checked again on every call rather than cached, so a stored file that was
            // altered fails here.
            return _Reg.VerifyRegistrationKeySignature(regKey, userInfo);
        }

        /// <summary>
        /// Saves a user info string and registration key for the application.
        /// </summary>
        protected void SaveRegistration(string userInfo, string regKey)
        {
            IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
            // Create overwrites any earlier registration for this file name.
            IsolatedStorageFileStream storeStream = new IsolatedStorageFileStream(_KeyFileName, FileMode.Create, storeFile);
            StreamWriter writer = new StreamWriter(storeStream);
            writer.WriteLine(userInfo);
            writer.WriteLine(regKey);

            writer.Close();
            storeFile.Close();
            storeFile.Dispose();
        }

        /// <summary>
        /// Register by checking a user info string and registration key against the public key.
        /// </summary>
        /// <returns>True if the information was correct, and the application is registered.</returns>
        /// <example>
        /// As part of a registration dialog, you would take several values, like a user name, phone, and email string and
        /// use them to check against a provided registration key, all of which you would email, mail, or otherwise securely
        /// send to your users so they may register and unlock the full version of your software.
        /// </example>
        public bool Register(string userInfo, string regKey)
        {
            // Only a key that verifies is written, so an invalid attempt never replaces a
            // registration that was already stored.
            bool registered = _Reg.VerifyRegistrationKeySignature(regKey, userInfo);
            if (registered)
                SaveRegistration(userInfo, regKey);
            return registered;
        }
    }
}
