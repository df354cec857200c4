/*
 * Turns a TypeMappingCollection into Autofac registrations. Mappings are grouped by concrete type
 * and then by scope, so each concrete type and scope pair becomes one registration exposed as
 * every abstract type in the group. Mappings with no concrete type are registered one at a time
 * through their factory delegate. SetScope converts each InstanceScope to an Autofac lifetime,
 * reading PleasantAutofac.NamedScopeMappings for custom tags.
 */
using Autofac;
using Autofac.Builder;
using Autofac.Extras.CommonServiceLocator;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using System.Linq;

namespace Pleasant.Autofac
{
    internal static class AutofacBuilderExtensions
    {
        public static void RegisterTypeMappingCollection(this ContainerBuilder builder, TypeMappingCollection typeMappings)
        {
            // Example: IA→C and IB→C with the same scope give one registration of C as both IA and
            // IB, so under a singleton scope both services resolve to the same C.
            var groups = typeMappings.GroupBy(m => m.ConcreteType);
            foreach (var group in groups)
            {
                // A null concrete type means the mapping supplies a factory delegate instead of a
                // type to construct.
                if (group.Key == null)
                {
                    foreach (var typeMapping in group)
                    {
                        builder.RegisterDelegateTypeMapping(typeMapping);
                    }
                    continue;
                }

                // Splitting by scope keeps one lifetime per registration: C mapped as IA per
                // dependency and as IB per root container gives two separate registrations.
                var scopedGroups = group.GroupBy(m => m.Scope);
                foreach (var scopedGroup in scopedGroups)
                {
                    var registration = default(IRegistrationBuilder<object, object, object>);

                    // Open generic definitions must go through RegisterGeneric so Autofac can
                    // close them on request.
                    if (group.Key.IsGenericTypeDefinition)
                        registration = builder.RegisterGeneric(group.Key);
                    else
                        registration = builder.RegisterType(group.Key);

                    scopedGroup.ForEach(typeMapping => registration.As(typeMapping.AbstractType));
                    registration.SetScope(scopedGroup.Key);
                }
            }
        }
        private static void RegisterDelegateTypeMapping(this ContainerBuilder builder, TypeMapping typeMapping)
        {
            // The factory gets a service locator over the resolving component context, so it can
            // resolve its own dependencies.
            var registration = builder.Register(container => typeMapping.ConcreteFactory(new AutofacServiceLocator(container)));
            registration.As(typeMapping.AbstractType);
            registration.SetScope(typeMapping.Scope);
        }
        private static void SetScope(this IRegistrationBuilder<object, object, object> registration, InstanceScope scope)
        {
            // The two built-in scopes are checked first. Any other scope becomes a
            // matching-lifetime-scope tag, either the mapped tag or the scope object itself, and
            // it must equal the tag given when that nested scope was begun.
            if (scope is InstancePerDependency)
                registration.InstancePerDependency();
            else if (scope is InstancePerRootContainer)
                registration.SingleInstance();
            else if (PleasantAutofac.NamedScopeMappings.ContainsKey(scope))
                registration.InstancePerMatchingLifetimeScope(PleasantAutofac.NamedScopeMappings[scope]);
            else
                registration.InstancePerMatchingLifetimeScope(scope);
        }
    }
}
