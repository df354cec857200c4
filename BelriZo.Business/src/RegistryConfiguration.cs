using Pleasant.RegistryAccess;

namespace BelriZo.Configuration
{
    /// <summary>
    /// The server's settings in the machine's registry, under the product's key that only administrators may change.
    /// </summary>
    public static class RegistryConfiguration
    {
        public static RegistryGlobalKeyValueStore AdminStore
        {
            get { return new RegistryGlobalKeyValueStore("PasswordManager", RegistryKeyAccessScope.LocalMachine); }
        }
    }
}
