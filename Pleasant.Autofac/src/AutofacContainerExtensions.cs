/*
 * Extends an already built container with more registrations and wraps it as an IResolver. The
 * Update overloads funnel into one another: an action filling a fresh TypeMappingCollection leads
 * to the collection overload, which leads to the ContainerBuilder overload. That last overload
 * applies the builder to the container's existing ComponentRegistry.
 */
using Autofac;
using Pleasant.DependencyInjection;
using System;
using System.Linq;

namespace Pleasant.Autofac
{
    public static class AutofacContainerExtensions
    {
        public static void Update(this IContainer container, TypeMappingCollection typeMappings)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (typeMappings == null) throw new ArgumentNullException(nameof(typeMappings));

            // An empty collection skips creating and applying a builder at all.
            if (typeMappings.Any())
            {
                container.Update(builder => { builder.RegisterTypeMappingCollection(typeMappings); });
            }
        }
        public static void Update(this IContainer container, Action<TypeMappingCollection> collectionBuilderAction)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (collectionBuilderAction == null) throw new ArgumentNullException(nameof(collectionBuilderAction));

            var typeMappings = new TypeMappingCollection();
            collectionBuilderAction(typeMappings);
            container.Update(typeMappings);
        }
        public static void Update(this IContainer container, Action<ContainerBuilder> builderAction)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (builderAction == null) throw new ArgumentNullException(nameof(builderAction));

            var builder = new ContainerBuilder();
            builderAction(builder);
            // Writes the new registrations into the live registry instead of building a second
            // container.
            builder.Update(container.ComponentRegistry);
        }

        /// <summary>
        /// The returned resolver owns the container: disposing the resolver disposes the container
        /// too.
        /// </summary>
        public static IResolver AsResolver(this IContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));

            return new AutofacResolver(container);
        }
    }
}
