/*
 * Supplies the packager metadata, public key and per-request data blocks that ActivationManager
 * uses to pack requests and unpack leases.
 */
using System;

using Pleasant.Licensing;
using Pleasant.Licensing.Data;
using Pleasant.DependencyInjection;

namespace Pleasant.Activation
{
    [Injectable]
    public interface IActivationRequestPlugin
    {
        IActivationPluginMetadata Metadata { get; }
        String PublicKeyXml { get; }
        DataBlock ActivationRequestData { get; }
        DataBlock DeactivationRequestData { get; }
    }
}
