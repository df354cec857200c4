/*
 * Raised by BelriZoWebClient when the server refuses the connection, cannot be reached, or its
 * name cannot be resolved.
 */
using System;

namespace BelriZo.Client
{
    public class UnableToConnectException : Exception
    {
        public UnableToConnectException() { }

        public UnableToConnectException(string message) : base(message) { }

        public UnableToConnectException(string message, Exception inner) : base(message, inner) { }
    }
}
