/*
 * Opens a Fiddler proxy endpoint on the given port, passing true and an empty string for the other
 * two arguments.
 */
using Fiddler;

namespace BelriZo.MultiTenantDemo
{
    public class CreateProxyEndpointWrapper : ICreateProxyEndpointWrapper
    {
        public Fiddler.Proxy CreateProxyEndpoint(int port)
        {
            return FiddlerApplication.CreateProxyEndpoint(port, true, string.Empty);
        }
    }
}
