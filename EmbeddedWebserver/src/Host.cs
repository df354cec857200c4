/*
 * Re-exposes the service library's Host in this namespace, adding no behavior.
 */
using Pleasant.WilcoWebServer.Service;

namespace EmbeddedWebserver
{
    /// <summary>
    /// The base needs global:: because a plain Host here would name this class.
    /// </summary>
    public class Host : global::Pleasant.WilcoWebServer.Service.Host
    {
        public Host()
        {
        }
    }
}
