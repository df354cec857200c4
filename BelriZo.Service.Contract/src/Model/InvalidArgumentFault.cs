using System.Runtime.Serialization;

namespace BelriZo.Service.Contract.Model
{
    /// <summary>
    /// An argument of the call is missing or not allowed; Message says which.
    /// </summary>
    [DataContract]
    public class InvalidArgumentFault
    {
        public InvalidArgumentFault(string message)
        {
            Message = message;
        }

        [DataMember]
        public string Message { get; set; }
    }
}
