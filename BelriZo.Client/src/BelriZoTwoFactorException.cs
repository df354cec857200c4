/*
 * Thrown when the token server's error response demands a second factor; the client's
 * TwoFactorProvider then holds the advertised provider.
 */
using System;

namespace BelriZo.Client
{
    public class BelriZoTwoFactorException : Exception
    {
        public BelriZoTwoFactorException(string message)
            : base(message) { }
    }
}
