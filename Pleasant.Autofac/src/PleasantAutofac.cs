/*
 * Builds the root Autofac container from type mappings and holds process-wide configuration. The
 * Initialize overloads form a chain. The current AppDomain is registered on a TypeMappingBuilder,
 * a TypeMappingCollection is built for the enabled module levels, and it is registered on a
 * ContainerBuilder. Then the container is built and installed as the CommonServiceLocator
 * provider. Three events fire at fixed points along that chain, handing handlers the mapping
 * builder, the collection and then the Autofac builder. NamedScopeMappings is read during
 * registration and when nested scopes begin, so entries must exist before mappings using them are
 * registered.
 */
using Autofac;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using Pleasant.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Pleasant.Autofac
{
    public static class PleasantAutofac
    {
        /// <summary>
        /// Maps an InstanceScope to the Autofac lifetime-scope tag used for matching scopes; a
        /// scope without an entry serves as its own tag.
        /// </summary>
        internal static readonly IDictionary<InstanceScope, object> NamedScopeMappings = new Dictionary<InstanceScope, object>();

        private static EventHandler<AfterModuleRegistrationEventArgs> _afterModuleRegistration;
        public static event EventHandler<AfterModuleRegistrationEventArgs> AfterModuleRegistration
        {
            // Lock-free add: combine with a snapshot and swap it in only if the field still holds
            // that snapshot; if another thread changed it meanwhile, re-read and retry.
            add { var handler = _afterModuleRegistration; while (Interlocked.CompareExchange(ref _afterModuleRegistration, (EventHandler<AfterModuleRegistrationEventArgs>)Delegate.Combine(handler, value), handler) != handler) handler = _afterModuleRegistration; }
            remove { var handler = _afterModuleRegistration; while (Interlocked.CompareExchange(ref _afterModuleRegistration, (EventHandler<AfterModuleRegistrationEventArgs>)Delegate.Remove(handler, value), handler) != handler) handler = _afterModuleRegistration; }
        }
        /// <summary>
        /// The local copy keeps a concurrent removal from nulling the delegate between the check
        /// and the call; sender is null because the class is static.
        /// </summary>
        private static void OnAfterModuleRegistration(TypeMappingBuilder builder)
        {
            var handler = _afterModuleRegistration;
            if (handler == null) return;
            handler(null, new AfterModuleRegistrationEventArgs(builder));
        }

        private static EventHandler<AfterCollectionBuildEventArgs> _afterCollectionBuildHandler;
        public static event EventHandler<AfterCollectionBuildEventArgs> AfterCollectionBuild
        {
            add { var handler = _afterCollectionBuildHandler; while (Interlocked.CompareExchange(ref _afterCollectionBuildHandler, (EventHandler<AfterCollectionBuildEventArgs>)Delegate.Combine(handler, value), handler) != handler) handler = _afterCollectionBuildHandler; }
            remove { var handler = _afterCollectionBuildHandler; while (Interlocked.CompareExchange(ref _afterCollectionBuildHandler, (EventHandler<AfterCollectionBuildEventArgs>)Delegate.Remove(handler, value), handler) != handler) handler = _afterCollectionBuildHandler; }
        }
        private static void OnAfterCollectionBuild(TypeMappingCollection collection)
        {
            var handler = _afterCollectionBuildHandler;
            if (handler == null) return;
            handler(null, new AfterCollectionBuildEventArgs(collection));
        }

        private static EventHandler<AfterAutofacRegistrationEventArgs> _afterAutofacRegistration;
        public static event EventHandler<AfterAutofacRegistrationEventArgs> AfterAutofacRegistration
        {
            add { var handler = _afterAutofacRegistration; while (Interlocked.CompareExchange(ref _afterAutofacRegistration, (EventHandler<AfterAutofacRegistrationEventArgs>)Delegate.Combine(handler, value), handler) != handler) handler = _afterAutofacRegistration; }
            remove { var handler = _afterAutofacRegistration; while (Interlocked.CompareExchange(ref _afterAutofacRegistration, (EventHandler<AfterAutofacRegistrationEventArgs>)Delegate.Remove(handler, value), handler) != handler) handler = _afterAutofacRegistration; }
        }
        /// <summary>
        /// Raises AfterAutofacRegistration once the mappings are on the builder and before Build is
        /// called.
        /// </summary>
        private static void OnBeforeContainerBuild(ContainerBuilder builder)
        {
            var handler = _afterAutofacRegistration;
            if (handler == null) return;
            handler(null, new AfterAutofacRegistrationEventArgs(builder));
        }

        public static void AddInstanceScopeMapping<T>(object tag) where T : InstanceScope, new()
        {
            if (tag == null) throw new ArgumentNullException(nameof(tag));

            // The indexer replaces any earlier tag for the same scope type.
            NamedScopeMappings[new T()] = tag;
        }
        public static void RemoveInstanceScopeMapping<T>() where T : InstanceScope, new()
        {
            // Removing a scope type with no entry leaves the dictionary unchanged.
            NamedScopeMappings.Remove(new T());
        }

        public static IContainer Initialize(params TypeMappingModuleLevel[] enabledModules)
        {
            var builder = new TypeMappingBuilder();
            builder.RegisterAppDomains(AppDomain.CurrentDomain);
            return Initialize(builder, enabledModules);
        }
        public static IContainer Initialize(TypeMappingBuilder builder, params TypeMappingModuleLevel[] enabledModules)
        {
            // Debug mode follows whether a debugger is attached, so the built mappings can differ
            // between debugged and normal runs.
            return Initialize(builder, Debugger.IsAttached, enabledModules);
        }
        public static IContainer Initialize(TypeMappingBuilder builder, bool isDebug, params TypeMappingModuleLevel[] enabledModules)
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));
            if (enabledModules == null) throw new ArgumentNullException(nameof(enabledModules));
            // A params call with no levels passes an empty array, which is rejected here.
            if (enabledModules.Length == 0) throw new ArgumentOutOfRangeException(nameof(enabledModules), "At least one module level must be enabled.");

            // Event order is AfterModuleRegistration, then the collection build, then
            // AfterCollectionBuild, then Autofac registration.
            OnAfterModuleRegistration(builder);
            var typeMappings = builder.Build(isDebug, enabledModules);
            OnAfterCollectionBuild(typeMappings);
            return Initialize(typeMappings);
        }

        public static IContainer Initialize(TypeMappingCollection typeMappings)
        {
            if (typeMappings == null) throw new ArgumentNullException(nameof(typeMappings));

            var builder = new ContainerBuilder();
            builder.RegisterTypeMappingCollection(typeMappings);

            // Handlers see the builder with every mapping already registered.
            OnBeforeContainerBuild(builder);

            // Each scope that resolves IResolver gets a resolver wrapping itself. ExternallyOwned
            // keeps Autofac from disposing the resolver, yet disposing that resolver still
            // disposes the scope it came from.
            builder.Register(x => new AutofacResolver(x.Resolve<ILifetimeScope>())).As<IResolver>().ExternallyOwned();

            var root = builder.Build();
            // Each provider call wraps the root in a new resolver; disposing any of them disposes
            // the root container.
            ServiceLocator.SetLocatorProvider(() => new AutofacResolver(root));
            return root;
        }
    }
}
