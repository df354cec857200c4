/*
 * Carries the host's choices into every configuration window. These are which Management areas
 * appear, the product name used in the title, the entropy for encrypting the connection string,
 * and the key-value store that all windows read and write.
 */
using Pleasant.Configuration;

namespace Pleasant.ServiceConfiguration
{
    public class FunctionalityConfiguration
    {
        public Management ManagementFlags { get; set; }

        public Management ManagementExpandedOnStart { get; set; }

        public string ProductName { get; set; }

        public byte[] EncryptionEntropy { get; set; }

        public IGlobalKeyValueStore Store { get; set; }

        public FunctionalityConfiguration(Management flags, Management startExpanded, string name, byte[] entropy, IGlobalKeyValueStore store)
        {
            ManagementFlags = flags;
            ManagementExpandedOnStart = startExpanded;
            ProductName = name;
            EncryptionEntropy = entropy;
            Store = store;
        }
    }
}
