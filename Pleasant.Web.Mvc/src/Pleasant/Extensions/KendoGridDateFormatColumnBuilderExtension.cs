/*
 * Gives a grid column the same date format for server rendering and for client binding.
 */
using Kendo.Mvc.UI.Fluent;

namespace Pleasant.Extensions
{
    public static class KendoGridDateFormatColumnBuilderExtension
    {
        public static GridBoundColumnBuilder<T> KendoDateFormat<T>(this GridBoundColumnBuilder<T> columnBuilder,
            string datePropertyName,
            string formatString)
            where T : class
        {
            columnBuilder.Format("{0:" + formatString + "}");
            // A null value renders as an empty cell; any other value is wrapped in a Date before
            // kendo.toString applies formatString.
            columnBuilder.ClientTemplate("#= " + datePropertyName + " == null ? '' : kendo.toString(new window.Date(" + datePropertyName + "), '" + formatString +
                                         "') #");

            return columnBuilder;
        }
    }
}
