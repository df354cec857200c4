/*
 * Supplies the activation plugin's metadata as version 1.0.0: the product key read from Product
 * and an XML packager, each built anew on every property read.
 */
namespace BelriZo.Licensing
{
    using global::Pleasant.Licensing;
    using global::Pleasant.Licensing.Packagers;

    public class PluginMetadataV1 : IActivationPluginMetadata
    {
        public string ProductKey
        {
            get { return new Product().ProductKey; }
        }

        public System.Version PluginVersion
        {
            get { return new System.Version(1, 0, 0); }
        }

        public IActivationPackager Packager
        {
            get { return new XmlPackager(); }
        }
    }
}
