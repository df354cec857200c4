/*
 * Registers this module's controllers, ActivationManagerMvc as itself, and
 * ActivationNavbarProvider as an INavbarProvider; BuildDebug adds nothing.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Navbar;

namespace Pleasant.Activation.Mvc.TypeMapping
{
	public class DefaultModule : ITypeMappingModule
	{
		public TypeMappingModuleLevel Level { get { return new DefaultModuleLevel(); } }

		public void Build(TypeMappingCollection typeMappings)
		{
			typeMappings.RegisterModuleControllers(this);
			typeMappings.Register<ActivationManagerMvc>();
			typeMappings.Register<INavbarProvider, Navbar.ActivationNavbarProvider>();
		}

		public void BuildDebug(TypeMappingCollection typeMappings)
		{
		}
	}
}
