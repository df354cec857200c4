/*
 * Declares an empty sealed subclass of TypeMappingModuleLevel that adds no members.
 */
using Pleasant.DependencyInjection;

namespace BelriZo.MultiTenantDemo
{
	public sealed class MultiTenantModuleLevel : TypeMappingModuleLevel
	{

	}
}
