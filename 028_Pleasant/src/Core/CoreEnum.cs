using System;

namespace Pleasant.Core
{
    public static class CoreEnum
    {
        /// <summary>The value of the enum type with the name (or number) given.</summary>
        public static object Parse(Type enumType, string value) => Enum.Parse(enumType, value);
    }
}
