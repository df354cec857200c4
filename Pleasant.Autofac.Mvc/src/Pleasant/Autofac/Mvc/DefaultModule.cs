/*
 * Supplies the default mapping level, which registers ResolverMiddleware with one instance per web
 * request; the debug build adds nothing.
 */
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc;

namespace Pleasant.Autofac.Mvc
{
	internal class DefaultModule : ITypeMappingModule
	{
		public TypeMappingModuleLevel Level
		{
			get { return new DefaultModuleLevel(); }
		}

		public void Build(TypeMappingCollection typeMappings)
		{
			typeMappings.Register<ResolverMiddleware>(new InstancePerWebRequest());
		}

		public void BuildDebug(TypeMappingCollection typeMappings)
		{
		}
	}
}
