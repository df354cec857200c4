/*
 * Maps the template and processor view model base types to their email implementations. These
 * mappings are registered at the default module level. The debug build adds no mappings of its
 * own.
 */
using Pleasant.DependencyInjection;
using Pleasant.Processing.Mvc;
using Pleasant.Processing.Mvc.Models;
using Pleasant.Templating.Mvc.Models;
using System.Net.Mail;

namespace Pleasant.Templating.Mvc.TypeMapping
{
	public class EmailDefaultModule : ITypeMappingModule
	{
		public TypeMappingModuleLevel Level
		{
			get { return new DefaultModuleLevel(); }
		}

		public void Build(TypeMappingCollection typeMappings)
		{
			typeMappings.Register<VMTemplate, VMEmailTemplateLayout>();
			// The processor view model is closed over EmailTemplateProcessor, with MailMessage as
			// its second type argument.
			typeMappings.Register<VMProcessor, VMTemplateProcessor<EmailTemplateProcessor, MailMessage>>();
		}

		public void BuildDebug(TypeMappingCollection typeMappings)
		{
		}
	}
}
