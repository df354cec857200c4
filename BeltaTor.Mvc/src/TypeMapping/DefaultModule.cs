/*
 * Registers this MVC module's services in the dependency-injection type mappings. These include
 * its controllers, the directory import and edit-schema view models with their factories, the
 * navbar provider and the module activator. It also registers the configuration,
 * operation-context, site-name and permission-verifier implementations. BuildDebug adds nothing.
 */
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using BeltaTor.Model;
using Pleasant.Templating;
using Pleasant.Web.Mvc.ViewModel;
using BeltaTor.Mvc.Models.Directory.Ldap;
using BeltaTor.Mvc.Models.Directory;
using BeltaTor.DirectoryServices;
using System.Security.Cryptography.X509Certificates;
using MelveTec;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Navbar;
using Pleasant.Web.Mvc.Activation;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Navbar;
using BeltaTor.Mvc.Security;

namespace BeltaTor.Mvc.TypeMapping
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

            // Directory import: registers the default view model as itself, an LDAP view model
            // under VMDirectory_Import, and the factory as a singleton both as itself and as
            // IViewModelFactory.
            typeMappings.Register<VMDirectory_ImportDefault>();
            typeMappings.Register<VMDirectory_Import, VMLdapDirectoryImport>();
            typeMappings.Register<DirectoryImportViewModelFactory>(InstanceScope.Singleton);
            typeMappings.Register<IViewModelFactory, DirectoryImportViewModelFactory>(InstanceScope.Singleton);

            typeMappings.Register<VMDirectory_Edit_SchemaDefault>();
            // Three implementations share the VMDirectory_Edit_Schema service type: generic LDAP,
            // OpenLDAP and Active Directory.
            typeMappings.Register<VMDirectory_Edit_Schema, VMGenericLdapEditSchema>();
            typeMappings.Register<VMDirectory_Edit_Schema, VMOpenLdapEditSchema>();
            typeMappings.Register<VMDirectory_Edit_Schema, VMActiveDirectoryEditSchema>();
            typeMappings.Register<DirectoryEditSchemaViewModelFactory>(InstanceScope.Singleton);
            typeMappings.Register<IViewModelFactory, DirectoryEditSchemaViewModelFactory>(InstanceScope.Singleton);

            typeMappings.Register<INavbarProvider, IdentityNavbarProvider>();
            // Makes BeltaTorMvcActivator resolvable as an IMvcModuleActivator; its constructor
            // needs the IIdentityMvcConfigurationSource registered just below.
            typeMappings.Register<IMvcModuleActivator, BeltaTorMvcActivator>();

            typeMappings.Register<IIdentityMvcConfigurationSource, DefaultIdentityMvcConfigurationSource>();
            typeMappings.Register<IIdentityMvcOperationContextProvider, IdentityMvcOperationContextProvider>();
            typeMappings.Register<ISiteNameProvider, AssemblySiteNameProvider>();
            typeMappings.Register<IPermissionVerifier, ClaimsPermissionVerifier>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }
}
