/*
 * Adds no type mappings in either build, sits at the application module level, and reports its own
 * assembly as the primary one.
 */
using System.Reflection;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;

namespace BelriZo.Proxy.Rdp.Worker.TypeMappings
{
	public class DefaultModule : ITypeMappingModule, IPrimaryAssemblyProvider
	{
		public void Build(TypeMappingCollection typeMappings)
		{
		}

		public void BuildDebug(TypeMappingCollection typeMappings)
		{
		}

		public TypeMappingModuleLevel Level
		{
			get
			{
				return new ApplicationModuleLevel();
			}
		}

		public Assembly PrimaryAssembly
		{
			get
			{
				// GetType() uses the runtime type, so a subclass would report its own assembly.
				return GetType().Assembly;
			}
		}
	}
}
