/*
 * Accepts a stored lease only when the plugin version and product key recorded in it match the
 * current plugin metadata, so a lease from another version or product forces a fresh activation.
 */
using Pleasant.Licensing.Data;
using Pleasant.Logging;

namespace Pleasant.Activation
{
    public class DefaultActivationLeaseValidator : IActivationLeaseValidator
    {
        protected static readonly ILog Log = LogManager.GetCurrentClassLogger();
        protected readonly IActivationRequestPlugin _plugin;

        public DefaultActivationLeaseValidator(IActivationRequestPlugin plugin)
        {
            _plugin = plugin;
        }

        public bool ValidateLease(ActivationTransferObject lease)
        {
            // The version is compared in its string form; any mismatch logs and returns false,
            // which ActivationManager turns into Invalid.
            if (lease.PluginVersion != _plugin.Metadata.PluginVersion.ToString() ||
                lease.ProductKey != _plugin.Metadata.ProductKey)
            {
                Log.Error("The last lease was generated using a different version.  A new activation must be performed at the license server.");

                return false;
            }

            return true;
        }
    }
}
