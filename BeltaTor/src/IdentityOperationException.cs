using System;
using System.Runtime.Serialization;

namespace BeltaTor
{
    /// <summary>
    /// Represents an identity operation that could not be carried out; the message tells the user why.
    /// </summary>
    [Serializable]
    public class IdentityOperationException : Exception
    {
        public IdentityOperationException()
        {
        }

        public IdentityOperationException(string message)
            : base(message)
        {
        }

        public IdentityOperationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public IdentityOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
