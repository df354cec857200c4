using System.Globalization;

namespace Pleasant.Conversion
{
    public static class NullableConverter
    {
        /// <summary>null for null or empty text, else the integer it holds.</summary>
        public static int? ToNullableInt(string value) =>
            string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value, CultureInfo.InvariantCulture);
    }
}
