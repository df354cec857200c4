using System;
using System.Collections.Generic;
using BelriZo.MultiTenantDemo.Data;
using BelriZo.Web;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;

namespace BelriZo.MultiTenantDemo.App_Start
{
    /// <summary>
    /// The demo's start in place of the site's database start: the demo's own databases (the tenants and the
    /// proxies' root certificate). Each tenant's database starts on its first request (MultiTenantDemoEngine).
    /// </summary>
    public class MultiTenantBelriZoMvcActivator : IMvcModuleActivator
    {
        private readonly IMultiTenantDatabase _multiTenantDatabase;

        public MultiTenantBelriZoMvcActivator(IMultiTenantDatabase multiTenantDatabase)
        {
            _multiTenantDatabase = multiTenantDatabase;
        }

        public IEnumerable<Type> Dependencies => new[] { typeof(PleasantWebMvcActivator), typeof(BelriZoGeneralActivator) };

        public void PreApplicationStart()
        {
            _multiTenantDatabase.Start();
            _multiTenantDatabase.StartCertificateDb();
        }

        public void PostApplicationStart()
        {
        }

        public void ApplicationShutdown()
        {
        }
    }
}
