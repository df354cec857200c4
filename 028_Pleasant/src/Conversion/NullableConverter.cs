using System;
using System.Globalization;

namespace Pleasant.Conversion
{
    /// <summary>
    /// Reads loosely typed values, such as database cells and settings, into nullable values:
    /// null, DBNull and empty text give null.
    /// </summary>
    public static class NullableConverter
    {
        public static bool? ToNullableBool(object value)
        {
            if (IsEmpty(value))
            {
                return null;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            var text = value as string;
            if (text == null)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            }
            switch (text.Trim().ToUpperInvariant())
            {
                case "YES":
                case "Y":
                case "TRUE":
                case "1":
                    return true;
                case "NO":
                case "N":
                case "FALSE":
                case "0":
                    return false;
            }
            throw new FormatException("Not a boolean: " + text);
        }

        public static bool ToBool(object value)
        {
            return ToNullableBool(value) ?? false;
        }

        public static int? ToNullableInt(object value)
        {
            return IsEmpty(value) ? (int?)null : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static long? ToNullableLong(object value)
        {
            return IsEmpty(value) ? (long?)null : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        private static bool IsEmpty(object value)
        {
            return value == null || value is DBNull || (value is string && ((string)value).Trim().Length == 0);
        }
    }
}
