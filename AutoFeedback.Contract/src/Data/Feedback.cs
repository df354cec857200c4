/*
 * Holds the application name, version and user Guid that every feedback record serializes; only
 * derived types are created.
 */
using System;
using System.Runtime.Serialization;

namespace AutoFeedback.Contract.Data
{
    [DataContract]
    [KnownType(typeof(Error))]
    [KnownType(typeof(FeatureUsage))]
    public abstract class Feedback
    {
        protected Feedback(string appName, string appVersion, Guid userGuid)
        {
            AppName = appName;
            AppVersion = appVersion;
            UserGuid = userGuid;
        }

        [DataMember]
        public string AppName { get; set; }

        [DataMember]
        public string AppVersion { get; set; }

        [DataMember]
        public Guid UserGuid { get; set; }
    }
}
