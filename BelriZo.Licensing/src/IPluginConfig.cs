/*
 * Exposes one read-only public key, supplied as an XML string.
 */
namespace BelriZo.Licensing
{
    public interface IPluginConfig
    {
        string PublicKeyXml { get; }
    }
}
