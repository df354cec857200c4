/*
 * Routes an intercepted proxy request to the services of the tenant that owns the listening port.
 * The handler first records the tenant's host in the ambient context, then opens a data scope on
 * the default engine and runs the tenant's own before-request handler inside it.
 */
using Fiddler;
using BelriZo.MultiTenantDemo.Data;
using BelriZo.Proxy;
using BelriZo.Proxy.Startup;
using Pleasant.Context;
using MelveTec;
using Pleasant.DependencyInjection;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantBeforeProxyRequestHandler : IBeforeRequestHandler
    {
        private readonly IProxyServicesLookup _proxyServicesLookup;
        private readonly MultiTenantDatabaseEngineRegistry _databaseEngineRegistry;
        private readonly IMultiTenantBusinessLayer _businessLayer;

        public MultiTenantBeforeProxyRequestHandler(IProxyServicesLookup proxyServicesLookup, MultiTenantDatabaseEngineRegistry databaseEngineRegistry, IMultiTenantBusinessLayer businessLayer)
        {
            _proxyServicesLookup = proxyServicesLookup;
            _databaseEngineRegistry = databaseEngineRegistry;
            _businessLayer = businessLayer;
        }

        public void Handle(Session session)
        {
            // The local port the client connected to identifies the tenant, because each tenant
            // gets its own listening port.
            int port = session.oRequest.pipeClient.LocalPort;
            IProxyServices services = _proxyServicesLookup[port];

            IAmbientContext ambientContext = Service.Get<IAmbientContext>();
            // Must come before the DefaultEngine read below, because the multi-tenant registry
            // chooses its per-host registry from this ambient value.
            ambientContext["Host"] = _businessLayer.ReadMultiTenantInfo(port).Host;

            DatabaseEngine defaultEngine = _databaseEngineRegistry.DefaultEngine;
            // Inside this scope, data access made by the tenant handler goes to the engine for the
            // current host.
            using(new DataScope(RepoSource.New(defaultEngine)))
            {
                services.BeforeRequestHandler.Handle(session);
            }
        }
    }
}
