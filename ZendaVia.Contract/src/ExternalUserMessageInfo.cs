/*
 * A message sent by an external user, pairing the inherited text and event type with the sender's
 * ExternalUserInfo; IChatContract.SendMessage accepts it.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public class ExternalUserMessageInfo : MessageInfo
    {
        /// <summary>
        /// Leaves the event type null.
        /// </summary>
        public ExternalUserMessageInfo(ExternalUserInfo userInfo, string messageText) : this(userInfo, messageText, null)
        {
        }
        public ExternalUserMessageInfo(ExternalUserInfo userInfo, string messageText, string eventType) : base(messageText, eventType)
        {
            
            UserInfo = userInfo;
        }

        [DataMember]
        public ExternalUserInfo UserInfo { get; set; }
    }
}
