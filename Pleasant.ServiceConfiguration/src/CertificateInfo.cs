/*
 * Holds a certificate name together with the X.509 store location and store name where it lives.
 * When no store is given, or a given string does not parse, the location falls back to
 * LocalMachine and the store name falls back to My.
 */
using System.Security.Cryptography.X509Certificates;

namespace Pleasant.ServiceConfiguration
{
    public class CertificateInfo
    {
        public const StoreLocation DefaultStoreLocation = StoreLocation.LocalMachine;
        public const StoreName DefaultStoreName = StoreName.My;

        public CertificateInfo(string certificateName)
        {
            CertificateName = certificateName;
            StoreLocation = StoreLocation.LocalMachine;
            StoreName = StoreName.My;
        }

        public CertificateInfo(string certificateName, string storeLocation, string storeName)
        {
            CertificateName = certificateName;
            StoreLocation = StoreLocationFromString(storeLocation);
            StoreName = StoreNameFromString(storeName);
        }

        public static StoreLocation StoreLocationFromString(string storeLocation)
        {
            StoreLocation sl;
            // The match is against member names and is case-sensitive, so "CurrentUser" parses
            // while "currentuser", empty or null gives LocalMachine.
            if (System.Enum.TryParse(storeLocation, out sl))
            {
                return sl;
            }

            return StoreLocation.LocalMachine;
        }

        public static StoreName StoreNameFromString(string storeName)
        {
            StoreName sn;
            // The same rule applies here: "Root" gives StoreName.Root, and an unknown name gives
            // My.
            if (System.Enum.TryParse(storeName, out sn))
            {
                return sn;
            }

            return StoreName.My;
        }

        public string CertificateName { get; set; }
        public StoreLocation StoreLocation { get; set; }
        public StoreName StoreName { get; set; }
    }
}
