/*
 * Keeps member names exactly as written and compares names and operators ordinal and
 * case-insensitively, so "Name" and "name" resolve to the same member.
 */
using System;

namespace Pleasant.Templating
{
    public class PleasantTemplatingNamingConvention : DotLiquid.NamingConventions.INamingConvention
    {
        public string GetMemberName(string name)
        {
            return name;
        }

        public StringComparer StringComparer
        {
            get { return StringComparer.OrdinalIgnoreCase; }
        }

        /// <summary>Operators compare like member names, ignoring case.</summary>
        public bool OperatorEquals(string testedOperator, string referenceOperator)
        {
            return StringComparer.Equals(testedOperator, referenceOperator);
        }
    }
}
