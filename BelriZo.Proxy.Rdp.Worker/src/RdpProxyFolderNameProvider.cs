/*
 * Returns a fixed string as this worker's product folder name.
 */
namespace BelriZo.Proxy.Rdp.Worker
{
    using Pleasant.EnvironmentInfo;

    public class RdpProxyFolderNameProvider : IProductFolderNameProvider
    {
        public string Name
        {
            get { return "Password Server"; }
        }
    }
}
