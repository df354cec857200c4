/*
 * Adds a serialized error message to the application name, version and user identifier that the
 * Feedback base holds.
 */
using System.Runtime.Serialization;

namespace AutoFeedback.Contract.Data
{
    [DataContract]
    public class Error : Feedback
    {
        public Error(string appName, string appVersion, System.Guid userGuid, string message)
            : base(appName, appVersion, userGuid)
        {
            Message = message;
        }

        [DataMember]
        public string Message { get; set; }
    }
}
