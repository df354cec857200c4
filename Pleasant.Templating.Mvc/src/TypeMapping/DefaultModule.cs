/*
 * Registers this module's services with the dependency container: its controllers, the two view
 * model factories as singletons, the default and concrete template part view models, the template
 * processor parameters, the administer permission, the templating settings, a virtual file system
 * access rule, the navbar provider and the assembly holding embedded resources.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Templating.Mvc.Config;
using Pleasant.Templating.Mvc.Models;
using Pleasant.Templating.Mvc.Navbar;
using Pleasant.VirtualFileSystem.Mvc;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Navbar;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Templating.Mvc.TypeMapping
{
    public class DefaultModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level
        {
            get { return new DefaultModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.RegisterModuleControllers(this);

            typeMappings.Register<TemplateViewModelFactory>(InstanceScope.Singleton);
            // Each factory is registered both under its own type, so it can be requested directly
            // for Create<T> or FromModel, and as one of the IViewModelFactory entries.
            typeMappings.Register<IViewModelFactory, TemplateViewModelFactory>(InstanceScope.Singleton);

            typeMappings.Register<TemplatePartViewModelFactory>(InstanceScope.Singleton);
            typeMappings.Register<IViewModelFactory, TemplatePartViewModelFactory>(InstanceScope.Singleton);

            typeMappings.Register<VMTemplateDefault>();
            typeMappings.Register<VMTemplatePartDefault>();
            typeMappings.Register<VMTemplatePart, VMTextContentPart>();
            typeMappings.Register<VMTemplatePart, VMSubjectContentPart>();
            typeMappings.Register<VMTemplatePart, VMTextBodyContentPart>();
            typeMappings.Register<VMTemplatePart, VMHtmlContentPart>();
            typeMappings.Register<VMTemplatePart, VMSelectListContentPart>();

            typeMappings.Register<Pleasant.Processing.Mvc.Models.VMProcessorParameters, VMTemplateProcessorParameters>();

            typeMappings.Register<Pleasant.Authorization.Permission, AdministerTemplatesPermission>();

            // Settings are fixed here: template images are shared and the root folder is
            // "Templating".
            typeMappings.Register<IPleasantTemplatingMvcConfig>(x => new SimplePleasantTemplatingMvcConfig(true, "Templating"));
            // The file system handler reads its root folder from the settings registration above,
            // so the two stay in step.
            typeMappings.Register<IVfsAuthorizeHandler>(x => SimpleVfsAuthorizeHandler.AllowStartsWith(x.GetInstance<IPleasantTemplatingMvcConfig>().TemplateImgRootFolder));

            typeMappings.Register<INavbarProvider, TemplatingNavbarProvider>();
            typeMappings.Register<IEmbeddedResourceAssembly>(x => new EmbeddedResourceAssembly(typeof(DefaultModule).Assembly.GetName().Name));
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

    }
}
