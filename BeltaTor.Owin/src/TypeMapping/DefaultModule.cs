/*
 * Maps ISignInManager to the OWIN sign-in manager over the base IUser and IUserPolicy types. It
 * resolves IAuthenticationManager through IOwinContext, so that context must be resolvable
 * wherever the sign-in manager is built; BuildDebug adds nothing.
 */
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.Owin.TypeMapping
{
    public class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get { return new DefaultModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<ISignInManager, OwinSignInManager<IUser, IUserPolicy>>();
            // The sign-in manager works on the authentication of the request it serves.
            typeMappings.Register<IAuthenticationManager>(x => x.GetInstance<IOwinContext>().Authentication);
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
