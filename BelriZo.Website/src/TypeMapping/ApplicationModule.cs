/*
 * Builds the application-level dependency mappings. It chooses the MVC module activators by
 * whether the multi-tenant demo is active, and it registers sign-in managers, SMTP mail, proxy
 * services, password reset and verification services, global filters, embedded view assemblies and
 * the navbar. Proxy interfaces are factories that read from IProxyServerHost's ProxyServices
 * whenever they are resolved. Each Unregister call removes a mapping that this method does not add
 * itself, and that includes the processing and templating modules' navbars, permissions and
 * controllers.
 */
using System;
using System.Linq;
using Pleasant.DependencyInjection;
using BelriZo.Business.Data;
using BelriZo.Website.Controllers.Filters;
using BelriZo.Website.Filters;
using BelriZo.Website.App_Start;
using Pleasant.Activation.Mvc;
using Pleasant.Authorization;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.Mvc;
using Pleasant.Net.Mail;
using Pleasant.Net.Mail.Smtp;
using Pleasant.Processing.Mvc;
using BelriZo.Proxy;
using BelriZo.Proxy.Certificates;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.DelayMode;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Ssh;
using BelriZo.Proxy.Startup;
using BeltaTor.Mvc.Security;
using BeltaTor.Security;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.Google;
using BeltaTor.TwoFactor.YubiKey;
using Pleasant.Templating;
using Pleasant.Templating.Mvc.TypeMapping;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;
using Pleasant.Web.Mvc.Navbar;
using SmtpAccount = Pleasant.Net.Mail.Smtp.SmtpAccount;
using System.Web.Mvc;
using BelriZoMvcActivator = BelriZo.Web.BelriZoApplicationActivator;
using BelriZoActivationInitializer = BelriZo.Web.BelriZoGeneralActivator;
using ProxyServerMvcActivator = BelriZo.Web.ProxyServerMvcActivator;

namespace BelriZo.Website.TypeMapping
{
	public class ApplicationModule : ITypeMappingModule
	{

		/// <summary>
		/// A new ApplicationModuleLevel object is returned on every read.
		/// </summary>
		public TypeMappingModuleLevel Level
		{
			get { return new ApplicationModuleLevel(); }
		}

		public void Build(TypeMappingCollection typeMappings)
		{
			// The BeltaTor MVC activator is removed in every case, before any BelriZo activator is
			// added.
			typeMappings.Unregister<IMvcModuleActivator, BeltaTorMvcActivator>();

			// In the multi-tenant demo the processing activator is removed and neither the BelriZo
			// application activator nor the proxy server activator is added; otherwise both are
			// registered, and the general activator below is registered either way.
			if(PasswordServerActivation.IsMultiTenantDemo)
				typeMappings.Unregister<IMvcModuleActivator, PleasantProcessingMvcActivator>();
			else
			{
				typeMappings.Register<IMvcModuleActivator, BelriZoMvcActivator>();
				typeMappings.Register<IMvcModuleActivator, ProxyServerMvcActivator>();
			}

			typeMappings.Register<IMvcModuleActivator, BelriZoActivationInitializer>();

            // Override default for a hack to the password reset email functionality.
            typeMappings.Register<ISignInManager, BusinessWrapperSignInManager>();
			// The sign-in managers are also registered as their concrete types, so they can be
			// resolved directly beside the ISignInManager mapping above.
			typeMappings.Register<BusinessWrapperSignInManager>();
			typeMappings.Register<ResetUserSignInManager>();
			typeMappings.Register<BelriZoWebSignInManager>();
			typeMappings.Register<IBelriZoWebOperationContextProvider, BelriZoWebOperationContextProvider>();

            typeMappings.Register<BelriZo.Proxy.Ssh.Startup.IProxySshServerHost, BelriZo.Proxy.Ssh.Startup.ProxySshServerHost>();

			// Database email support
			typeMappings.Register<IPrimarySmtpAccountSource, OldDbSmtpAccountSource>();

			typeMappings.Register<IPrimaryMailSender, SmtpMailSender>();

            // Each factory resolves IProxyServerHost and reads its ProxyServices at resolution
            // time, so these interfaces share whatever objects the host holds. If ProxyServices is
            // null, this mapping yields null and each of the eight below throws a
            // NullReferenceException.
            typeMappings.Register<IProxyServices>(x => x.GetInstance<IProxyServerHost>().ProxyServices);
            typeMappings.Register<IProxyConfiguration>(x => x.GetInstance<IProxyServerHost>().ProxyServices.ProxyConfiguration);
            typeMappings.Register<IDelayTimer>(x => x.GetInstance<IProxyServerHost>().ProxyServices.DelayTimer);
            typeMappings.Register<IProxyDomainProvider>(x => x.GetInstance<IProxyServerHost>().ProxyServices.ProxyDomainProvider);
            typeMappings.Register<IProxyMessagingService>(x => x.GetInstance<IProxyServerHost>().ProxyServices.ProxyMessagingService);
            typeMappings.Register<IRootCertificateStore>(x => x.GetInstance<IProxyServerHost>().ProxyServices.RootCertificateStore);
            typeMappings.Register<ICacheManager>(x => x.GetInstance<IProxyServerHost>().ProxyServices.CacheManager);
            typeMappings.Register<IProxySshConfiguration>(x => x.GetInstance<IProxyServerHost>().ProxyServices.SshConfiguration);
            typeMappings.Register<IBeforeRequestHandler>(x => x.GetInstance<IProxyServerHost>().ProxyServices.BeforeRequestHandler);



			// Password reset
			typeMappings.Unregister<ITemplateData, EmailVerificationTemplateData>();
			// The default template data for verification and reset are swapped for the password
			// manager's versions, and the secure services below are closed over those same types.
			typeMappings.Unregister<ITemplateData, PasswordResetTemplateData>();
			typeMappings.Register<ITemplateData, PasswordManagerEmailVerificationTemplateData>();
			typeMappings.Register<ITemplateData, PasswordManagerPasswordResetTemplateData>();
			typeMappings.Register<IEmailVerificationService, SecureEmailVerificationService<PasswordManagerEmailVerificationInfo, PasswordManagerEmailVerificationTemplateData>>();
			typeMappings.Register<IPasswordResetService, SecurePasswordResetService<PasswordManagerPasswordResetInfo, PasswordResetErrorInfo, PasswordManagerPasswordResetTemplateData, PasswordResetErrorTemplateData>>();
			// Lockout notification keeps the library's own info and template data types, unlike
			// the two services above.
			typeMappings.Register<ILockoutNotificationService, SecureLockoutNotificationService<LockoutNotificationInfo, LockoutNotificationTemplateData>>();

			// Controller filters.
            typeMappings.Register<IIdentityMvcConfigurationSource>(x => new DefaultIdentityMvcConfigurationSource());

            // Global MVC filters are added as Filter objects with no explicit order; the data
            // context filter is also registered for Web API as FilterInfo.
            typeMappings.Register<Filter>(x => new Filter(new BelriZoDataContextMvcFilterAttribute(), FilterScope.Global, null));
			typeMappings.Register<System.Web.Http.Filters.FilterInfo>(x => new System.Web.Http.Filters.FilterInfo(new Filters.BelriZoDataContextWebApiFilterAttribute(), System.Web.Http.Filters.FilterScope.Global));
			typeMappings.Register<Filter>(x => new Filter(new ViewDataFilterAttribute(), FilterScope.Global, null));
            typeMappings.Register<Filter>(x => new Filter(new FeedbackDataFilterAttribute(), FilterScope.Global, null));
			// A new SettingsBusinessLayer is created each time this factory runs.
			typeMappings.Register<Filter>(x => new Filter(new BackgroundColourFilter(new Business.SettingsBusinessLayer()), FilterScope.Global, null));

            // Each registration adds one more IEmbeddedResourceAssembly: the site's own, then the
            // four from the loop. Each lambda there captures its own name, because a foreach
            // variable is fresh on every iteration.
            typeMappings.Register<IEmbeddedResourceAssembly>(x => new EmbeddedResourceAssembly("BelriZo.Website"));
            // The identity and two-factor parts' views, which the site's own controllers show by their paths too.
            foreach (var viewAssembly in new[] { "BeltaTor.Mvc", "BeltaTor.Mvc.TwoFactor.Google", "BeltaTor.Mvc.TwoFactor.Radius", "BeltaTor.Mvc.TwoFactor.YubiKey" })
                typeMappings.Register<IEmbeddedResourceAssembly>(x => new EmbeddedResourceAssembly(viewAssembly));

			// Set a default navbar view model.
            typeMappings.Register<INavbarProvider, Navbar.ApplicationNavbarProvider>();

            // Remove financial modules.
            typeMappings.Unregister<INavbarProvider, BeltaTor.Mvc.Navbar.IdentityNavbarProvider>();
            // The activation, templating and processing navbar providers are dropped as well, so
            // those libraries contribute no navbar entries through them.
            typeMappings.Unregister<INavbarProvider, Pleasant.Activation.Mvc.Navbar.ActivationNavbarProvider>();
            typeMappings.Unregister<INavbarProvider, Pleasant.Templating.Mvc.Navbar.TemplatingNavbarProvider>();
            typeMappings.Unregister<INavbarProvider, Pleasant.Processing.Mvc.Navbar.ProcessingNavbarProvider>();

            // The admin permissions for templates and processors are removed, in line with their
            // controllers being unregistered next.
            typeMappings.Unregister<Permission, Pleasant.Templating.Mvc.AdministerTemplatesPermission>();
            typeMappings.Unregister<Permission, Pleasant.Processing.Mvc.AdministerProcessorsPermission>();

            // Each library's DefaultModule type serves only to locate the assembly whose
            // controllers are removed.
            UnregisterControllers<Pleasant.Processing.Mvc.TypeMapping.DefaultModule>(typeMappings);
            UnregisterControllers<Pleasant.Templating.Mvc.TypeMapping.DefaultModule>(typeMappings);

            // Accessing/Client
            typeMappings.Register<Areas.Admin.Models.IAccessLevelTreeBuilder, Areas.Admin.Models.AccessLevelTreeBuilder>();
		}

		/// <summary>
		/// No extra mappings are made for debug at application level.
		/// </summary>
		public void BuildDebug(TypeMappingCollection typeMappings)
		{
		}

        /// <summary>
        /// Unregisters every non-abstract MVC or Web API controller in T's assembly whose name ends
        /// in "Controller". The check is ordinal, hence case-sensitive; types without that suffix
        /// stay mapped.
        /// </summary>
        private void UnregisterControllers<T>(TypeMappingCollection typeMappings) where T: ITypeMappingModule
        {
            var asm = typeof(T).Assembly;
            var controllerTypes = (from t in asm.GetTypes()
                                   where (
                                   typeof(IController).IsAssignableFrom(t) ||
                    typeof(System.Web.Http.Controllers.IHttpController).IsAssignableFrom(t)) &&
                    t.Name.EndsWith("Controller", StringComparison.Ordinal) &&
                    !t.IsAbstract
                                   select t);

            // ForEach enumerates the lazy query once, passing each controller Type to Unregister.
            controllerTypes.ForEach(typeMappings.Unregister);
        }
	}
}
