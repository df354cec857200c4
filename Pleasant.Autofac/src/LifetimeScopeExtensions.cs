namespace Pleasant.Autofac
{
    using System;
    using System.Linq;
    using Pleasant.DependencyInjection;
    using global::Autofac;

    /// <summary>
    ///     Défines extension methods for preparing an <see cref="ILifetimeScope" /> to resolve type mappings.
    /// </summary>
    public static class LifetimeScopeExtensions 
    {
        /// <summary>
        ///     <para>
        ///         Updates a lifetime scope by registering the supplied <paramref name="typeMappings"/> with the type mapping collection. 
        ///     </para>
        /// </summary>
        /// <param name="lifetimeScope">The <see cref="ILifetimeScope"/> to update with the supplied <paramref name="typeMappings"/>.</param>
        /// <param name="typeMappings">The <see cref="TypeMappingCollection" /> to prepare <paramref name="lifetimeScope"/> with.</param>
        public static void Update(this ILifetimeScope lifetimeScope, TypeMappingCollection typeMappings)
        {
            if (lifetimeScope == null)
            {
                throw new ArgumentNullException("lifetimeScope");
            }

            if (typeMappings == null)
            {
                throw new ArgumentNullException("typeMappings");
            }

            // An empty collection leaves the scope untouched, so no builder is created and the
            // component registry is never written to.
            if (typeMappings.Any()) {
                lifetimeScope.Update(builder => builder.RegisterTypeMappingCollection(typeMappings));
            }
        }

        /// <summary>
        ///     <para>
        ///         Updates a lifetime scope by registering the action of the supplied <paramref name="collectionBuilderAction"/> with a type mapping collection.
        ///     </para>
        /// </summary>
        /// <param name="lifetimeScope">The <see cref="ILifetimeScope"/> to update with the supplied <paramref name="collectionBuilderAction"/>.</param>
        /// <param name="collectionBuilderAction">An <see cref="Action{T}"/> to prepare <see cref="lifetimeScope"/> with.</param>
        public static void Update(this ILifetimeScope lifetimeScope, Action<TypeMappingCollection> collectionBuilderAction)
        {
            if (lifetimeScope == null)
            {
                throw new ArgumentNullException("lifetimeScope");
            }

            if (collectionBuilderAction == null)
            {
                throw new ArgumentNullException("collectionBuilderAction");
            }

            var containerBuilder = new TypeMappingCollection();

            // The callback fills a fresh collection, and nothing reaches the scope until it
            // returns. If the callback throws, the scope is left unchanged.
            collectionBuilderAction(containerBuilder);

            // The overload taking a collection applies the null checks and the empty-collection
            // skip to the result.
            lifetimeScope.Update(containerBuilder);
        }

        /// <summary>
        ///     <para>
        ///         Updates a lifetime scope by registering the action of the supplied <paramref name="builderAction"/> with a <see cref="ContainerBuilder"/>.
        ///     </para>
        /// </summary>
        /// <param name="lifetimeScope">The <see cref="ILifetimeScope"/> to update with the supplied <paramref name="builderAction"/>.</param>
        /// <param name="builderAction">An <see cref="Action{T}"/> to prepare <see cref="lifetimeScope"/> with.</param>
        public static void Update(this ILifetimeScope lifetimeScope, Action<ContainerBuilder> builderAction)
        {
            if (lifetimeScope == null)
            {
                throw new ArgumentNullException("lifetimeScope");
            }
            
            if (builderAction == null)
            {
                throw new ArgumentNullException("builderAction");
            }

            var containerBuilder = new ContainerBuilder();

            // The callback only configures a private builder, so an exception here leaves the
            // scope's registrations unchanged.
            builderAction(containerBuilder);

            // The registrations are added to the existing scope's live component registry rather
            // than to a new scope, so they are visible to later resolutions from this scope.
            containerBuilder.Update(lifetimeScope.ComponentRegistry);
        }

        /// <summary>
        ///     <para>
        ///         Begins a new <see cref="ILifetimeScope"/> based on a child scope of this lifetime scope and then registers the supplied <paramref name="typeMappings" /> with the type mapping collection.
        ///     </para>
        /// </summary>
        /// <param name="lifetimeScope">The <see cref="ILifetimeScope"/> to build a child scope from.</param>
        /// <param name="typeMappings">The <see cref="TypeMappingCollection"/> to prepare the child lifetime scope with.</param>
        /// <returns>A child lifetime scope with the supplied <paramref name="typeMappings"/> registered within its type mapping collection.</returns>
        public static ILifetimeScope BeginLifetimeScope(this ILifetimeScope lifetimeScope, TypeMappingCollection typeMappings)
        {
            if (lifetimeScope == null)
            {
                throw new ArgumentNullException("lifetimeScope");
            }
            
            if (typeMappings == null)
            {
                throw new ArgumentNullException("typeMappings");
            }

            // Because ILifetimeScope declares its own BeginLifetimeScope taking an
            // Action<ContainerBuilder>, that instance method takes precedence over this extension.
            // The call opens a real child scope instead of recursing. Unlike Update, an empty
            // collection still produces a new child scope.
            return lifetimeScope.BeginLifetimeScope(builder => builder.RegisterTypeMappingCollection(typeMappings));
        }
        
        /// <summary>
        ///     <para>
        ///         Begins a new <see cref="ILifetimeScope"/> based on a child scope of this lifetime scope and then invokes the action of the supplied <paramref name="collectionBuilderAction" /> with a <see cref="TypeMappingCollection"/>.
        ///     </para>
        /// </summary>
        /// <param name="lifetimeScope">The <see cref="ILifetimeScope"/> to build a child scope from.</param>
        /// <param name="collectionBuilderAction">An <see cref="Action{T}"/> with a <see cref="TypeMappingCollection"/> to prepare the child <see cref="ILifetimeScope"/> with.</param>
        /// <returns>A child lifetime scope updated with the action of the supplied <paramref name="collectionBuilderAction"/>.</returns>
        public static ILifetimeScope BeginLifetimeScope(this ILifetimeScope lifetimeScope, Action<TypeMappingCollection> collectionBuilderAction)
        {
            // Each call starts with an empty collection, so mappings never carry over between
            // calls.
            var containerBuilder = new TypeMappingCollection();
            
            collectionBuilderAction(containerBuilder);

            // The static call form names this class's overload explicitly, so the collection
            // passes through the null checks and the child-scope registration above.
            return LifetimeScopeExtensions.BeginLifetimeScope(lifetimeScope, containerBuilder);
        }
    }
}
