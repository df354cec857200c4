/*
 * Accepts a stored activation lease only when it carries this plugin's product key and a plugin
 * version no newer than the installed one; otherwise it logs an error and rejects it.
 */
using System;
using Pleasant.Activation;
using Pleasant.Licensing.Data;
using Pleasant.Logging;

namespace BelriZo.Business.Activation
{
    public class BelriZoActivationLeaseValidator : IActivationLeaseValidator
    {
        protected readonly static ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IActivationRequestPlugin _plugin;

        public BelriZoActivationLeaseValidator(IActivationRequestPlugin plugin)
        {
            _plugin = plugin;
        }

        public bool ValidateLease(ActivationTransferObject lease)
        {
            // Version.Parse throws on a null or malformed version string rather than returning
            // false.
            var leaseVer = Version.Parse(lease.PluginVersion);

            // With version 2.0 installed, a 2.1 lease is rejected while 1.9 or 2.0 passes,
            // provided the product keys match exactly.
            if (leaseVer > _plugin.Metadata.PluginVersion
                || lease.ProductKey != _plugin.Metadata.ProductKey)
            {
                Log.Error("The last lease was generated using a different version.  " +
                          "A new activation must be performed at the license server.");

                return false;
            }

            return true;
        }
    }
}
