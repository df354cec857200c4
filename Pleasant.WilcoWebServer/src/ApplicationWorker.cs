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

        /// <summary>
        /// Unloads the site's domain before returning: its DomainUnload handlers (the site's shutdown) run first, then
        /// its threads are stopped.
        /// </summary>
        public void Unload()
        {
            AppDomain.Unload(AppDomain.CurrentDomain);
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
