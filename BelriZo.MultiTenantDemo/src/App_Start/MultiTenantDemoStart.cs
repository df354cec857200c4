using System.Linq;
using BelriZo.Business.Data;
using BelriZo.MultiTenantDemo.App_Start;
using Pleasant.Autofac.Mvc;

[assembly: WebActivatorEx.PreApplicationStartMethod(typeof(MultiTenantDemoStart), "EnableModule", Order = -1)]

namespace BelriZo.MultiTenantDemo.App_Start
{
    /// <summary>
    /// Runs before the site builds its container (053's start): in the multi-tenant demo, the demo's module level
    /// joins the site's enabled levels, last, so that its mappings replace the site's.
    /// </summary>
    public static class MultiTenantDemoStart
    {
        internal static void EnableModule()
        {
            if (PasswordServerActivation.IsMultiTenantDemo)
                PleasantAutofacMvc.EnabledModules = PleasantAutofacMvc.EnabledModules.Concat(new[] { new MultiTenantModuleLevel() }).ToArray();
        }
    }
}
