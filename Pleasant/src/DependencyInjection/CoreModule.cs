using Pleasant.Authorization;
using Pleasant.Authorization.Internals;
using Pleasant.Context;
using Pleasant.Context.Internals;
using Pleasant.Core;
using Pleasant.EnvironmentInfo;
using Pleasant.EnvironmentInfo.Internals;
using Pleasant.Logging;
using Pleasant.Reflection;

namespace Pleasant.DependencyInjection
{
	/// <summary>
	/// The core's own implementations, at the first level: the modules of a product override them.
	/// </summary>
	internal class CoreModule : ITypeMappingModule
	{
		/// <summary>
		/// The first level: modules of levels built later override these mappings.
		/// </summary>
		public TypeMappingModuleLevel Level => new NullModuleLevel();

		public void Build(TypeMappingCollection typeMappings)
		{
			// One shared instance; a module that is itself an IPrimaryAssemblyProvider replaces
			// this mapping when built.
			typeMappings.Register<IPrimaryAssemblyProvider, EntryAssemblyProvider>(InstanceScope.Singleton);
			typeMappings.Register<IVersionInfoProvider, PrimaryAssemblyVersionInfoProvider>();
			typeMappings.Register<IProductFolderNameProvider, PrimaryAssemblyFolderNameProvider>();
			// One provider type serves the data, temp and bin folder interfaces.
			typeMappings.Register<IDataFolderProvider, ProductFolderProvider>();
			typeMappings.Register<ITempFolderProvider, ProductFolderProvider>();
			typeMappings.Register<IBinFolderProvider, ProductFolderProvider>();
			typeMappings.Register<IUserIdentifierProvider, IsolatedStorageUserIdentifierProvider>(InstanceScope.Singleton);
			typeMappings.Register<ITempFileGenerator, TempFileGenerator>();
			typeMappings.Register<Net.IMediaTypeList, Net.MediaTypeList>();
			typeMappings.Register<IPermissionList, RegisteredPermissionList>();
			typeMappings.Register<ICentralizedLogSender, NullCentralizedLogSender>();
			typeMappings.Register<IAmbientContext, ThreadAmbientContext>(InstanceScope.Singleton);
			typeMappings.Register<DelegateBuilder>(InstanceScope.Singleton);
		}

		/// <summary>
		/// This level has no mappings for debugging only.
		/// </summary>
		public void BuildDebug(TypeMappingCollection typeMappings)
		{
		}
	}
}
