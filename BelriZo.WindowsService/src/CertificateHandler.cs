/*
 * Locates, and if needed creates, the service's TLS certificate in the local machine's personal
 * (My) store, and keeps its identity in a registry-backed key-value store under the
 * PasswordManager subkey. GetCertificateInfo reads the stored name and thumbprint, and
 * SaveCertificateInfo writes the name plus the store name and location. FetchCertificate searches
 * the store using what was read, preferring the thumbprint over the subject name.
 * CertificateExists and SslCertificateName first store the default name when neither value is set.
 * GenerateCertificate runs makecert to create a self-signed certificate under that default name
 * and records it only when the tool writes nothing to standard error.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

using Pleasant.Configuration;
using Pleasant.Core;
using Pleasant.Extensions;
using Pleasant.Logging;
using Pleasant.RegistryAccess;

namespace BelriZo.WindowsService
{
    public class CertificateHandler
    {
        /// <summary>
        /// Holds what identifies a certificate. A new instance points at LocalMachine/My, and
        /// GetCertificateInfo leaves these two at their defaults because it reads only the name and
        /// thumbprint.
        /// </summary>
        public class CertificateInfo
        {
            public CertificateInfo()
            {
                StoreLocation = StoreLocation.LocalMachine;
                StoreName = StoreName.My;
            }
            public string CertificateName { get; set; }
            public string Thumbprint { get; set; }
            public StoreLocation StoreLocation { get; set; }
            public StoreName StoreName { get; set; }
        }

        public const string CertificateValueName = "CertificateName";
        public const string ThumbprintValue = "Thumbprint";
        const string StoreNameValue = "StoreName";
        const string StoreLocationValue = "StoreLocation";

        public const string ServiceConfigRegistrySubKey = @"PasswordManager";
        public const string DefaultCertificateName = "PasswordServer_Temporary_Placeholder_Certificate";
        public const StoreLocation DefaultStoreLocation = StoreLocation.LocalMachine;
        public const StoreName DefaultStoreName = System.Security.Cryptography.X509Certificates.StoreName.My;

        static readonly ILog Log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Created once when the class is first used, so every method reads and writes the same
        /// LocalMachine registry subkey and sees values written by earlier calls.
        /// </summary>
        static readonly IGlobalKeyValueStore _keyStore = new RegistryGlobalKeyValueStore(ServiceConfigRegistrySubKey, RegistryKeyAccessScope.LocalMachine);

        public static bool CertificateExists()
        {
            Log.Debug("Checking for existing certificate.");

            var currentCertificateInfo = GetCertificateInfo();

            // The default name is stored only when both values are missing, so a stored thumbprint
            // or name is left alone; the lookup below runs in either case.
            if (currentCertificateInfo.Thumbprint == null && currentCertificateInfo.CertificateName == null)
            {
                Log.Debug("Certificate information has not been configured...");
                Log.Debug("Setting default certificate information.");

                SaveCertificateInfo(new CertificateInfo
                {
                    CertificateName = DefaultCertificateName
                });
            }

            if (FetchCertificate() == null)
            {
                Log.Debug("Certificate information has been configured, but the certificate does not exist.");
                return false;
            }

            Log.Debug("Certificate exists.");
            return true;
        }

        public static bool GenerateCertificate()
        {
            Log.Debug("Generating a placeholder SSL certificate.");

            // -r makes the certificate self-signed, -pe marks its private key exportable, -n sets
            // the subject CN, -ss and -sr pick the My store in LocalMachine, and -sky exchange
            // creates a key-exchange key.
            var makeCert = String.Format(@"-r -pe -n ""CN={0}"" -len 2048 -ss {1} -sr {2} -sky exchange",
                DefaultCertificateName, StoreName.My, StoreLocation.LocalMachine);

            // The tools folder is the service assembly's, not the process's current directory; the tool is started
            // by that full path (no cmd.exe here to resolve it).
            var folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Path());
            var process = new CoreProcess(Path.Combine(folder, "tools", "makecert.exe"), makeCert);
            process.WorkingDirectory = folder;
            process.ExecuteAndSaveOutput();

            // Success is judged only by empty standard error, since the exit code is not checked
            // here; the registry is updated only after this test passes.
            if (!String.IsNullOrEmpty(process.StandardError))
            {
                Log.Error(string.Format(@"Certificate generation error: {0}", process.StandardError));
                return false;
            }

            // Only the name is written, so a thumbprint already in the registry is not cleared,
            // and FetchCertificate tries a thumbprint before the name.
            SaveCertificateInfo(new CertificateInfo
            {
                CertificateName = DefaultCertificateName
            });

            Log.Debug("Placeholder SSL certificate created successfully.");
            return true;
        }

        static string SslCertificateName()
        {
            Log.Debug("Fetching the configured certificate from the registry.");

            var sslCertificateInfo = GetCertificateInfo();

            // && binds tighter than ||, so this reads as a null object, or both name and
            // thumbprint null.
            if (sslCertificateInfo == null || sslCertificateInfo.CertificateName == null && sslCertificateInfo.Thumbprint == null)
            {
                Log.Debug("Certificate not configured, configuring default certificate information.");
                sslCertificateInfo = new CertificateInfo
                {
                    CertificateName = DefaultCertificateName
                };
                SaveCertificateInfo(sslCertificateInfo);
            }

            Log.Debug(string.Format("Certificate name: {0}", sslCertificateInfo.CertificateName));

            // The name is returned even when only a thumbprint is configured, so the result can be
            // null.
            return sslCertificateInfo.CertificateName;
        }

        /// <summary>
        /// Writes the name, store name and store location, the last two as enum text such as "My"
        /// and "LocalMachine". The thumbprint is never written by this method.
        /// </summary>
        static void SaveCertificateInfo(CertificateInfo certificateInfo)
        {
            _keyStore[CertificateValueName] = certificateInfo.CertificateName;
            _keyStore[StoreNameValue] = certificateInfo.StoreName.ToString();
            _keyStore[StoreLocationValue] = certificateInfo.StoreLocation.ToString();
        }

        public static X509Certificate2 FetchCertificate()
        {
            var certificateInfo = GetCertificateInfo();

            Log.Debug(string.Format("Searching in store location: {0} in store named {1} for cert with subjectCN: {2} or thumbprint: {3}",
                StoreName.My, StoreLocation.LocalMachine, certificateInfo.CertificateName, certificateInfo.Thumbprint));

            // The store and location are fixed to LocalMachine/My, whatever StoreName and
            // StoreLocation were saved. OpenExistingOnly makes Open fail rather than create the
            // store when it is absent.
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.OpenExistingOnly);

            X509Certificate2 cert = null;

            if (certificateInfo.Thumbprint != null)
            {
                Log.Debug(string.Format("Searching by thumbprint."));
                // Uses exact, case-sensitive string equality, so the stored thumbprint must match
                // the uppercase hex form, without spaces, that the Thumbprint property reports.
                var certificates = store.Certificates.Cast<X509Certificate2>().Where(x => x.Thumbprint == certificateInfo.Thumbprint).ToList();

                // More than one match is treated as ambiguous: the matches are logged and cert
                // stays null, so callers get the same result as for no match.
                if (certificates.Count() > 1)
                {
                    Log.Error(@"Multiple certificates with the same thumbprint found!");
                    certificates.ForEach(c => Log.Error(string.Format(@"cert name {0} thumbprint {1}", c.SubjectName, c.Thumbprint)));
                }
                else
                {
                    cert = certificates.SingleOrDefault();
                }
            }
            else
            {
                Log.Debug("No thumbprint was not found. Searching by name.");
                var certsWithMatchingName = store.Certificates.Cast<X509Certificate2>()
                    .Where(c => c.SubjectName.Name != null && c.SubjectName.Name.Contains("CN=" + certificateInfo.CertificateName)).ToList();

                if (certsWithMatchingName.Count > 1)
                {
                    Log.Error(@"Multiple Certificates with the same cn found!");
                    certsWithMatchingName.ForEach(c => Log.Error(String.Format(String.Format(@"Subject name {0} thumbprint {1}", c.SubjectName, c.Thumbprint))));
                }
                else
                {
                    cert = certsWithMatchingName.SingleOrDefault();
                }
            }

            Log.Debug(string.Format("Certificate {0}found.", cert == null ? "not " : ""));

            store.Close();

            return cert;
        }

        public static CertificateInfo GetCertificateInfo()
        {
            string certNameValue;
            _keyStore.TryGetValue(CertificateValueName, out certNameValue);

            // The out argument overwrites this initial empty string, so what a missing thumbprint
            // yields depends on the store's TryGetValue; callers here test for null.
            var thumbprintValue = string.Empty;
            _keyStore.TryGetValue(ThumbprintValue, out thumbprintValue);

            var certificateInfo = new CertificateInfo
            {
                CertificateName = certNameValue,
                Thumbprint = thumbprintValue
            };

            return certificateInfo;
        }
    }
}
