/*
 * Represents a client that is identified only by its key, which the base class stores.
 */
namespace Pleasant.Licensing.Data
{
    public sealed class Client : LicensingObject
    {
        public Client(string clientKey) : base(clientKey) {}
    }
}
