/*
 * Records a named feature's use as Feedback, serializing Name alongside the base's application
 * name, version and user identifier.
 */
using System.Runtime.Serialization;

namespace AutoFeedback.Contract.Data
{
    [DataContract]
    public class FeatureUsage : Feedback
    {
        public FeatureUsage(string appName, string appVersion, System.Guid userGuid, string name)
            : base(appName, appVersion, userGuid)
        {
            Name = name;
        }

        [DataMember]
        public string Name { get; set; }
    }
}
