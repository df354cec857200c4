using Autofac.Integration.Mvc;
using Pleasant.Autofac.Mvc;
using Pleasant.Web.Mvc.Activation;
using WebActivatorEx;

[assembly: PreApplicationStartMethod(typeof(AutofacMvcStart), "Initialize")]
[assembly: PostApplicationStartMethod(typeof(AutofacMvcStart), "PostApplicationStart")]
[assembly: ApplicationShutdownMethod(typeof(AutofacMvcStart), "ApplicationShutdown")]

namespace Pleasant.Autofac.Mvc
{
    /// <summary>
    /// WebActivatorEx calls Initialize through the assembly attribute before application start, so
    /// container setup happens before any request is served. The MVC module activators then run
    /// their steps: before the start, once started, and at shutdown.
    /// </summary>
    public static class AutofacMvcStart
    {
        /// <summary>
        /// The site's container (the one built at the start; Initialize hands back that first one).
        /// </summary>
        public static global::Autofac.IContainer RootContainer
        {
            get { return PleasantAutofacMvc.Initialize(); }
        }

        internal static void Initialize()
        {
            PleasantAutofacMvc.Initialize();
            MvcModuleActivationManager.PreApplicationStart();
        }

        internal static void PostApplicationStart()
        {
            MvcModuleActivationManager.PostApplicationStart();
        }

        internal static void ApplicationShutdown()
        {
            MvcModuleActivationManager.ApplicationShutdown();
        }
    }
}
