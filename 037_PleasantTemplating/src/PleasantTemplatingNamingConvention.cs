using System;

namespace Pleasant.Templating
{
    /// <summary>
    /// Keeps member names exactly as declared and compares them case-insensitively, so {{ data.name
    /// }} resolves Name.
    /// </summary>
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
    }
}
