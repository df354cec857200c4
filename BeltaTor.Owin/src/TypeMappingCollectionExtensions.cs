/*
 * When the app builder yields no data-protection provider, nothing is registered and
 * IDataProtector stays unmapped.
 */
using Microsoft.Owin.Security.DataProtection;
using Owin;
using Pleasant.DependencyInjection;

namespace BeltaTor.Owin
{
    /// <summary>
    /// Registers an IDataProtector built from the app's protection provider under the purpose
    /// "BeltaTor".
    /// </summary>
    public static class TypeMappingCollectionExtensions
    {
        public static void RegisterDataProtector(this TypeMappingCollection typeMappings, IAppBuilder app)
        {
            if (typeMappings == null)
                throw new System.ArgumentNullException("typeMappings");
            
            if(app == null)
                throw new System.ArgumentNullException("app");

            var provider = app.GetDataProtectionProvider();

            if (provider != null)
            {
                // The provider is captured once, and each call of the factory asks it to create a
                // protector.
                typeMappings.Register<IDataProtector>(x => provider.Create("BeltaTor"));
            }
        }
    }
}
