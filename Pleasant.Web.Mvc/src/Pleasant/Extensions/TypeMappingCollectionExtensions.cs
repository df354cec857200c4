/*
 * Registers controller types from an assembly in a type mapping collection with a per-web-request
 * lifetime, and points already registered concrete base controllers at their derived controllers.
 * RegisterModuleControllers finds the assembly from a module instance and defers to
 * RegisterAssemblyControllers.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web.Http.Controllers;
using System.Web.Mvc;
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc;

namespace Pleasant.Extensions
{
    public static class TypeMappingCollectionExtensions
    {
        /// <summary>
        ///     Registers all Pleasant module MVC controllers.
        /// </summary>
        /// <param name="typeMappings">The type mappings.</param>
        /// <param name="module">The module whose assembly will be searched for controllers.</param>
        public static void RegisterModuleControllers(this TypeMappingCollection typeMappings, ITypeMappingModule module)
        {
            if(module == null)
                throw new ArgumentNullException("module");
            Assembly moduleAssembly = module.GetType().Assembly;

            RegisterAssemblyControllers(typeMappings, moduleAssembly);
        }

        public static void RegisterAssemblyControllers(this TypeMappingCollection typeMappings, Assembly moduleAssembly)
        {
            if(moduleAssembly == null)
                throw new ArgumentNullException("moduleAssembly");

            // Keeps non-abstract MVC or Web API controllers whose names end in "Controller"
            // (case-sensitive); interfaces count as abstract and drop out.
            var controllers = moduleAssembly.GetTypes().Where(
                t => typeof(IController).IsAssignableFrom(t) || typeof(IHttpController).IsAssignableFrom(t))
                .Where(t => (t.Name.EndsWith("Controller", StringComparison.Ordinal) && !t.IsAbstract));

            foreach(var controller in controllers)
            {
                typeMappings.Register(controller, new InstancePerWebRequest());
                var baseController = controller.BaseType;
                // Walks every ancestor, skipping abstract ones. For example, if BaseController is
                // concrete and already mapped when FooController : BaseController is processed,
                // the base mapping is replaced by one resolving to FooController, so the order
                // GetTypes yields decides which derived controller wins.
                while(baseController != null)
                {
                    if(!baseController.IsAbstract)
                    {
                        if(typeMappings.Any(x => x.AbstractType == baseController))
                        {
                            typeMappings.Unregister(baseController);
                            typeMappings.Register(baseController, controller, new InstancePerWebRequest());
                        }
                    }

                    baseController = baseController.BaseType;
                }
            }
        }
    }
}
