/*
 * Gives enum values a readable label.
 */
using System;
using System.Linq;
using System.Reflection;

namespace BelriZo.Business
{
    public static class Extensions
    {
        /// <summary>
        /// Returns the name from the Display attribute on the member matching ToString, or ToString
        /// itself when the attribute or its name is missing.
        /// </summary>
        public static String GetDisplayName(this Enum enumValue)
        {
            return enumValue.GetType()
                            .GetMember(enumValue.ToString())
                            .First()
                            .GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>()
                            ?.GetName()
                   ?? enumValue.ToString();
        }
    }
}
