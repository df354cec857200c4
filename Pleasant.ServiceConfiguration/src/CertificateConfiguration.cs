/*
 * Keeps the details of one certificate (its simple name, store location, store name and
 * thumbprint) as four entries in the global key-value store, and imports certificate files into
 * the Windows certificate store. An import writes the certificate's chain to that store and then
 * records the entries through SetCertificateInfo. GetCertificateInfo and the text box setup read
 * those entries back, and ClearCertificateInfo removes all four.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Controls;
using Pleasant;
using Pleasant.Configuration;

namespace Pleasant.ServiceConfiguration
{
    public class CertificateConfiguration
    {
        private const string CertificateNameValue = "CertificateName";
        private const string ThumbPrint = "ThumbPrint";
        private const string StoreNameValue = "StoreName";
        private const string StoreLocationValue = "StoreLocation";
        private readonly IGlobalKeyValueStore _store;

        public CertificateConfiguration(IGlobalKeyValueStore globalKeyValueStore)
        {
            _store = globalKeyValueStore;
        }

        public void InitializeComponents(TextBox certificateStringTextBox)
        {
            CertificateInfo certificate = GetCertificateInfo();
            certificateStringTextBox.Text = certificate != null ? certificate.CertificateName : string.Empty;
        }

        public CertificateInfo GetCertificateInfo()
        {
            var requiredStoreValues = new[] { CertificateNameValue, StoreLocationValue, StoreNameValue };
            // Only keys the store already holds are read, so a missing entry reaches
            // CertificateInfo as null instead of causing a failed lookup.
            var retrievedValues = requiredStoreValues.Where(c => _store.ContainsKey(c)).ToDictionary(c => c, c => _store[c]);

            string certificateName;
            retrievedValues.TryGetValue(CertificateNameValue, out certificateName);

            string storeLocation;
            retrievedValues.TryGetValue(StoreLocationValue, out storeLocation);

            string storeName;
            retrievedValues.TryGetValue(StoreNameValue, out storeName);

            return new CertificateInfo(certificateName, storeLocation, storeName);
        }

        public void SetCertificateInfo(StoreLocation storeLocation, StoreName storeName, string thumbprint, string certificateName)
        {            
            _store[CertificateNameValue] = certificateName;
            // Enums are stored by their names, e.g. StoreLocation.LocalMachine becomes
            // "LocalMachine".
            _store[StoreLocationValue] = storeLocation.ToString();
            _store[StoreNameValue] = storeName.ToString();
            _store[ThumbPrint] = thumbprint;
        }

        /// <summary>
        /// Extensions of PKCS #12 files, which carry a certificate together with its private key.
        /// </summary>
        public static IList<string> ValidFormats = new List<string>() { ".pfx", ".p12" };

        public string ImportCertificate(CertificateInfo certificateInfo, string fileName, SecureString password)
        {
            StoreLocation storeLocation = certificateInfo.StoreLocation;
            StoreName storeName = certificateInfo.StoreName;
            
            X509Store store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadWrite);

            // The private key goes to the machine key store, stays exportable and is kept after
            // this object is gone, so a service can use it later.
            X509Certificate2 certificate = new X509Certificate2(fileName, password, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

            // Building the chain lets every element be added to the same store, not just the
            // imported certificate: the certificate itself and any issuers Windows can find.
            X509Chain chain = new X509Chain();
            chain.Build(certificate);

            foreach (X509ChainElement cert in chain.ChainElements)
            {
                store.Add(cert.Certificate);
            }
            store.Close();

            // Records the imported certificate's thumbprint and simple name so later reads of the
            // key-value store find it.
            SetCertificateInfo(storeLocation, storeName, certificate.Thumbprint, certificate.GetNameInfo(X509NameType.SimpleName, false));
            return certificate.GetNameInfo(X509NameType.SimpleName, false);
        }

        public void ClearCertificateInfo()
        {
            SafeDeleteValue(CertificateNameValue);
            SafeDeleteValue(StoreLocationValue);
            SafeDeleteValue(StoreNameValue);
            SafeDeleteValue(ThumbPrint);
        }

        private void SafeDeleteValue(string valueName)
        {
            _store.Remove(valueName);
        }
    }
}
