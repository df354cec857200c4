/*
 * Default-level type mapping module that binds the template engine to DotLiquidTemplateEngine and
 * the repository to DbTemplateRepository; its debug build adds nothing.
 */
namespace Pleasant.Templating.TypeMapping
{
	using Pleasant.DependencyInjection;
	
	public class DefaultModule : ITypeMappingModule
	{
		public TypeMappingModuleLevel Level
		{ get { return new DefaultModuleLevel(); } }
		
		public void Build(TypeMappingCollection typeMappings)
		{
			typeMappings.Register <ITemplateEngine, DotLiquidTemplateEngine> ();
			typeMappings.Register <ITemplateRepository, DbTemplateRepository> ();
		}
		
		public void BuildDebug(TypeMappingCollection typeMappings)
		{}
	}
}
