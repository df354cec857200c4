/*
 * Runs the proxy server as an MVC module activator. After start it lazily builds and initializes
 * the host. For each proxy type whose single sign-on licence feature is missing, it saves the
 * status Stopped. It then starts each of SSH, Web, RDP and MSSQL whose configured status reads
 * Running. The Stopped statuses are saved before the Running checks are read. At shutdown it
 * builds the host if needed and stops all four types whatever their status. Nothing runs before
 * start.
 */
using System;
using System.Collections.Generic;
using BelriZo.Proxy.Startup;
using BeltaTor.Mvc;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;

namespace BelriZo.Web
{
    public class ProxyServerMvcActivator : IMvcModuleActivator
    {
        public IEnumerable<Type> Dependencies => new[] { typeof( PleasantWebMvcActivator ) };
        /// <summary>
        /// Lazy, so the host is only built when PostApplicationStart or ApplicationShutdown reads
        /// `.Value`.
        /// </summary>
        private Lazy<IProxyServerHost> ProxyServerHost { get; }

        public ProxyServerMvcActivator( Lazy<IProxyServerHost> proxyServerHost )
        {
            ProxyServerHost = proxyServerHost;
        }

        public void PreApplicationStart()
        {
        }

        public void PostApplicationStart()
        {
            IProxyServerHost host = ProxyServerHost.Value;
            host.Initialize();
            
            // Each missing licence feature saves its own proxy type as Stopped; licensed types
            // keep the status they already have.
            if (!LicenseService.HasWebSso)
            {
                host.ProxyServices.ProxyConfiguration.SaveProxyStatus( ProxyType.Web, ProxyStatus.Stopped );
            }
            if ( !LicenseService.HasSshSso )
            {
                host.ProxyServices.ProxyConfiguration.SaveProxyStatus( ProxyType.Ssh, ProxyStatus.Stopped );
            }
            if (!LicenseService.HasRdpSso )
            {
                host.ProxyServices.ProxyConfiguration.SaveProxyStatus( ProxyType.Rdp, ProxyStatus.Stopped );
            }
            if (!LicenseService.HasDbSso )
            {
                host.ProxyServices.ProxyConfiguration.SaveProxyStatus( ProxyType.Mssql, ProxyStatus.Stopped );
            }

            // If proxy server is enabled, start the proxy server.
            // Else does nothing.
            if ( host.ProxyServices.ProxyConfiguration.SshStatus == ProxyStatus.Running )
            {
                host.Start( ProxyType.Ssh );
            }
            // The Web proxy's running state is read from HttpStatus.
            if ( host.ProxyServices.ProxyConfiguration.HttpStatus == ProxyStatus.Running )
            {
                host.Start( ProxyType.Web );
            }
            if ( host.ProxyServices.ProxyConfiguration.RdpStatus == ProxyStatus.Running )
            {
                host.Start( ProxyType.Rdp );
            }
            if ( host.ProxyServices.ProxyConfiguration.MssqlStatus == ProxyStatus.Running )
            {
                host.Start( ProxyType.Mssql );
            }
        }

        public void ApplicationShutdown()
        {
            // Every type is stopped in turn, including types that were never started.
            IProxyServerHost host = ProxyServerHost.Value;
            host.Stop( ProxyType.Ssh );
            host.Stop( ProxyType.Web );
            host.Stop( ProxyType.Rdp );
            host.Stop( ProxyType.Mssql );
        }
    }
}
