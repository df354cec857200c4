using System;
using System.Linq;
using System.Reflection;
using Pleasant.Web.Mvc.ViewModel.Attribute;

namespace Pleasant.Web.Mvc.ViewModel
{
    internal static class QueryOptimizationHelpers
    {
        /// <summary>
        /// Finds the suppress attribute on the property, falling back to the one on the ViewModel.
        /// </summary>
        public static SuppressGridOptimizationErrorsAttribute GetSuppressAttribute(Type vmType, PropertyInfo prop)
        {
            // Passing true also searches base classes of the view model.
            var attribute = (SuppressGridOptimizationErrorsAttribute)vmType.GetCustomAttributes(typeof(SuppressGridOptimizationErrorsAttribute), true).FirstOrDefault();

            if (prop != null)
            {
                // A property-level attribute replaces the class-level one. With a null prop, only
                // the view model's attribute counts, and the result is null if neither carries
                // one.
                attribute = (SuppressGridOptimizationErrorsAttribute)prop.GetCustomAttributes(typeof(SuppressGridOptimizationErrorsAttribute), true).FirstOrDefault() ?? attribute;
            }

            return attribute;
        }
    }
}
