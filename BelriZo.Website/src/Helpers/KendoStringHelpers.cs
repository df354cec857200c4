/*
 * Escapes backslash, #, and single and double quotes for Kendo templates; null becomes an empty
 * string.
 */
using System;
using System.Web;

namespace BelriZo.Website.Helpers
{
	public static class KendoStringHelpers
	{
		public static string EscapeCustomFieldNameForKendoTemplate(this string str)
        {
            if (str == null)
            {
                return "";
            }
            // Backslashes are escaped first so the added ones aren't doubled; a#b becomes a\#b.
            return str.Replace("\\", "\\\\").Replace("#", "\\#").Replace("\'", "\\\'").Replace("\"", "\\\"");
        }
	}
}
