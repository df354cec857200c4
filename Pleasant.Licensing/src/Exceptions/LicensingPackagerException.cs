using System;

namespace Pleasant.Licensing.Exceptions
{
    /// <summary>
    /// A licensing package that cannot be read, or whose signature, product or plug-in does not
    /// match.
    /// </summary>
    public class LicensingPackagerException : Exception
    {
        public LicensingPackagerException(string message)
            : base(message)
        {
        }

        public LicensingPackagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
