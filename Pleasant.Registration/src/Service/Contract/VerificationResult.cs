/*
 * Serializable result of a service verification: a result type plus a message.
 */
using System.Runtime.Serialization;

namespace Pleasant.Registration.Service.Contract
{
    [DataContract]
    public class VerificationResult
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public VerificationResultType Type { get; set; }
    }
}
