using System;
using System.Web;

namespace Pleasant.WilcoWebServer
{
    /// <summary>
    /// Lives in the site's ASP.NET domain and hands each request of the host's listener to the ASP.NET runtime.
    /// </summary>
    public class ApplicationWorker : MarshalByRefObject
    {
        public void ProcessRequest(Connection connection)
        {
            HttpRuntime.ProcessRequest(new WorkerRequest(connection));
        }

        public void Unload()
        {
            HttpRuntime.UnloadAppDomain();
        }

        /// <summary>
        /// The host keeps this object until it stops or ASP.NET unloads the domain.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
