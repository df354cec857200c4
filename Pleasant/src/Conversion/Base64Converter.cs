using System;

namespace Pleasant.Conversion
{
    public static class Base64Converter
    {
        /// <summary>
        /// Decodes Base64 text; with restorePadding, white space around it is dropped and missing
        /// '=' padding is put back first.
        /// </summary>
        public static byte[] FromBase64String(string data, bool restorePadding)
        {
            if (restorePadding)
            {
                data = data.Trim();
                data = data.PadRight(data.Length + (4 - data.Length % 4) % 4, '=');
            }
            return Convert.FromBase64String(data);
        }
    }
}
