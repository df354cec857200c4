/*
 * Exception for a failure to obtain or use an access token, optionally wrapping the underlying web
 * error.
 */
using System;

namespace BelriZo.Client
{
    public class BelriZoAuthException : Exception
    {
        public BelriZoAuthException() { }

        public BelriZoAuthException(string message) : base(message) { }

        public BelriZoAuthException(string message, Exception inner) : base(message, inner) { }
    }
}
