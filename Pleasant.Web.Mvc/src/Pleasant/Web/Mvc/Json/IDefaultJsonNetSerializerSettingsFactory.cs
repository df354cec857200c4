/*
 * Supplies default Json.NET serializer settings; zero or one factory is injectable.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Json {

	[Injectable(InjectableCardinality.ZeroOrOne)]
	public interface IDefaultJsonNetSerializerSettingsFactory
	{
		Newtonsoft.Json.JsonSerializerSettings Build();
	}
}
