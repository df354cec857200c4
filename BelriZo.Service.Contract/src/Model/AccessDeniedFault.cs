using System.Runtime.Serialization;

namespace BelriZo.Service.Contract.Model
{
    /// <summary>
    /// The signed-in user may not do what was asked; Message says why.
    /// </summary>
    [DataContract]
    public class AccessDeniedFault
    {
        public AccessDeniedFault(string message)
        {
            Message = message;
        }

        [DataMember]
        public string Message { get; set; }
    }
}
