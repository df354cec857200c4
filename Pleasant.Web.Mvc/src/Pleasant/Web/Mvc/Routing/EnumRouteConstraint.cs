/*
 * A route constraint that accepts a route value when its text equals a name of the given enum,
 * ignoring case, or when the Kendo template check accepts it. For an enum with a member Red, "red"
 * and "RED" both match, but a number such as "0" does not, since only names are compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Web.Mvc.Routing
{
    public class EnumRouteConstraint : DualRouteConstraint
    {
        protected Type EnumType { get; private set; }

        public EnumRouteConstraint(Type enumType)
        {
            if (enumType == null || !enumType.IsEnum)
                throw new ArgumentException("Constraint type must be an enum type", "enumType");

            EnumType = enumType;
        }

        protected override bool Match(string parameterName, IDictionary<string, object> values, RouteType routeType, RouteDir routeDirection)
        {
            if (!values.ContainsKey(parameterName))
                return false;

            // A null value becomes an empty string here and fails the next check.
            var stringValue = Convert.ToString(values[parameterName]);

            if (String.IsNullOrWhiteSpace(stringValue))
                return false;

            return Enum.GetNames(EnumType).Any(s => String.Equals(s, stringValue, StringComparison.InvariantCultureIgnoreCase)) ||
                   KendoTemplateRouteConstraint.MatchKendoTemplate(parameterName, values, routeDirection);
        }
    }

    public class EnumAttributeRouteConstraint : EnumRouteConstraint
    {
        /// <summary>
        /// Type.GetType returns null for a name it cannot resolve, and the base constructor rejects
        /// that with ArgumentException.
        /// </summary>
        public EnumAttributeRouteConstraint(string enumType)
            : base(Type.GetType(enumType))
        {
        }
    }
}
