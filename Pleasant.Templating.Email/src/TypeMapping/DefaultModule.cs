using Pleasant.DependencyInjection;

namespace Pleasant.Templating.TypeMapping
{
    public class DefaultModule: ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new DefaultModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // Template processors find the e-mail renderer by its layout and output type.
            typeMappings.RegisterLayoutAndRenderer<EmailTemplateLayout, EmailTemplateRenderer, System.Net.Mail.MailMessage>();
        }

        /// <summary>
        /// No extra mappings are registered for debug builds.
        /// </summary>
        public void BuildDebug(TypeMappingCollection typeMappings) { }
    }
}
