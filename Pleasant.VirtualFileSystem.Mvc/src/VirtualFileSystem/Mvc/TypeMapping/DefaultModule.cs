/*
 * Registers the module's controllers and a singleton AllowAll authorization handler, so with no
 * other handlers every existing VFS file is served; BuildDebug adds nothing.
 */
namespace Pleasant.VirtualFileSystem.Mvc.TypeMapping
{
	using Pleasant.DependencyInjection;
	using Pleasant.Extensions;

	internal class DefaultModule : ITypeMappingModule
	{
		public TypeMappingModuleLevel Level
		{
			get { return new DefaultModuleLevel(); }
		}

		public void Build(TypeMappingCollection typeMappings)
		{
			typeMappings.RegisterModuleControllers(this);
			typeMappings.Register<IVfsAuthorizeHandler>(x => SimpleVfsAuthorizeHandler.AllowAll, InstanceScope.Singleton);
		}

		public void BuildDebug(TypeMappingCollection typeMappings)
		{
		}
	}
}
