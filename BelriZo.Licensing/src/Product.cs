/*
 * Defines the licensed product: a fixed product key and name, the user-facing activation messages,
 * and the key strategy used for license keys.
 */
namespace BelriZo.Licensing
{
    using global::Pleasant.Licensing;
    using global::Pleasant.Licensing.KeyStrategies;

    public class Product : IProduct
    {
        public const string ActivationLimitErrorMessage = "The key has already been activated.  The existing install must be deactivated before the key can be used again.";
        public const string LicenseExpiryErrorMessage = "The key provided has expired. Please contact Brightline Software to renew your license.";
        public const string ActivationSuccessMessage = "Your product is now activated!";

        public string ProductKey
        {
            get { return "pleasant_password_manager"; }
        }

        public string ProductName
        {
            get { return "Brightline Password Manager"; }
        }

        public IKeyStrategy LicenseKeyStrategy
        {
            get
            {
                // A new strategy is built on every read; the key format of four groups of five
                // characters adds up to 20, equal to the first constructor argument, and the
                // alphabet string holds 25 characters.
                return new CryptoKeyStrategy(20, "ACDEFGHJKMNPQRTUVWXY34679")
                           {
                               KeyFormat = new[] { 5, 5, 5, 5 }
                           };
            }
        }
    }
}
