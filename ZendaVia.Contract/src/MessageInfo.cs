/*
 * Abstract base holding the text and optional event type shared by all message contracts. The
 * constructors chain, so the two-argument form first sets MessageText and then EventType.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public abstract class MessageInfo
    {
        protected MessageInfo()
        { }

        protected MessageInfo(string messageText)
        {
            MessageText = messageText;
        }
        protected MessageInfo(string messageText, string eventType) : this(messageText)
        { 
            EventType = eventType;
        }

        [DataMember]
        public string MessageText { get; set; }

        [DataMember]
        public string EventType { get; set; }
    }
}
