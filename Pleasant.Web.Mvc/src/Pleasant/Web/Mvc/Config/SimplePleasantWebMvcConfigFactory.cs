/*
 * Holds the MVC settings and also builds them, since Build returns the same instance, so the
 * settings cannot change after construction. It starts with two attribute routing constraints,
 * "guid" and "enum", and lets the caller add more or replace them by key. Each supplied entry is
 * checked before it is stored, and the first bad entry throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebGrease.Css.Extensions;
using Pleasant.Web.Mvc.Routing;

namespace Pleasant.Web.Mvc.Config
{
    /// <summary>
    /// Basic implementation of <see cref="IPleasantWebMvcConfig"/>
    /// </summary>
    public sealed class SimplePleasantWebMvcConfigFactory : IPleasantWebMvcConfig, IPleasantWebMvcConfigFactory
    {
        public RequiredAuthorization RequiredAuthorization { get; private set; }

        public bool EnforceGridOptimization { get; private set; }

        /// <summary>
        /// These default keys are shared with caller entries, so a supplied "guid" or "enum" pair
        /// replaces the built-in type rather than adding a second one.
        /// </summary>
        private readonly IDictionary<string, Type> _attributeRoutingConstraints = new Dictionary<string, Type>
        {
            {"guid", typeof(KendoGuidRouteConstraint)},
            {"enum", typeof(EnumAttributeRouteConstraint)},
        };
        public IEnumerable<KeyValuePair<string, Type>> AttributeRoutingConstraints { get { return _attributeRoutingConstraints; } }

        public SimplePleasantWebMvcConfigFactory(
            RequiredAuthorization requiredAuthorization = RequiredAuthorization.Authentication,
            bool enforceGridOptimization = false,
            IEnumerable<KeyValuePair<string, Type>> attributeRoutingConstraints = null)
        {
            RequiredAuthorization = requiredAuthorization;
            EnforceGridOptimization = enforceGridOptimization;
            (attributeRoutingConstraints ?? Enumerable.Empty<KeyValuePair<string, Type>>()).ForEach(
                x =>
                {
                    if (string.IsNullOrEmpty(x.Key))
                    {
                        throw new ArgumentException("All attribute routing constraints must have a key", "attributeRoutingConstraints");
                    }
                    // The value must be a Type that derives from DualRouteConstraint, for example
                    // KendoGuidRouteConstraint; a null Type or an unrelated type such as string is
                    // rejected.
                    if (x.Value == null || !typeof(DualRouteConstraint).IsAssignableFrom(x.Value))
                    {
                        throw new ArgumentException("All attribute routing constraints must inherit from DualRouteConstraint", "attributeRoutingConstraints");
                    }

                    // The indexer assignment overwrites earlier entries, so duplicate keys in the
                    // input resolve to the last one.
                    _attributeRoutingConstraints[x.Key] = x.Value;
                });
        }

        public IPleasantWebMvcConfig Build()
        {
            return this;
        }
    }
}
