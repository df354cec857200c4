/*
 * Turns raw data into the view model type named by ConvertsTo. Null template data or a null
 * ConvertsTo gives null, which renders with no variables. Data that is already of that type is
 * returned as is. Otherwise ConvertsTo is constructed from the data, and any failure is wrapped in
 * a TemplatingException.
 */
using System;
using System.Linq;

namespace Pleasant.Templating
{
    public static class TemplateViewModelFactory
    {
        public static object Build(ITemplateData templateData, object data)
        {
            if (templateData == null)
            {
                return null;
            }
            if (templateData.ConvertsTo == null)
            {
                return null;
            }
            if (templateData.ConvertsTo.IsInstanceOfType(data))
            {
                return data;
            }
            // For example, Order data with ConvertsTo set to OrderModel calls new
            // OrderModel(order), and null data calls the parameterless constructor.
            var args = data == null ? new object[] { } : new[] { data };
            try
            {
                return Activator.CreateInstance(templateData.ConvertsTo, args);
            }
            catch (Exception ex)
            {
                // When there are no arguments, this list is an empty string.
                var argTypes = string.Join(", ", args.Select(d => d.GetType().Name));
                var message = string.Format(
                    "Unable to find constructor for {0} that takes {1} arguments: {2}",
                    templateData.ConvertsTo,
                    args.Length,
                    argTypes);
                throw new TemplatingException(message, ex);
            }
        }
    }
}
