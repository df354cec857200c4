/*
 * Module level type deriving from TypeMappingModuleLevel, with no members of its own.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc
{
	public sealed class WebModuleLevel : TypeMappingModuleLevel
	{
	}
}
