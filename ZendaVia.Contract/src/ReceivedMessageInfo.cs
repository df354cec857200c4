/*
 * A stored message returned by GetMessages, adding its number, sender name and kind, storage time,
 * and channel and user ids to the inherited text and event type. The public parameterless
 * constructor lets serializers build an empty object and then set its properties.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace ZendaVia.Contract
{
    [DataContract]
    public class ReceivedMessageInfo : MessageInfo
    {
        public ReceivedMessageInfo()
        { }

        public ReceivedMessageInfo(long number, string sentByName, bool sentByExternalUser, DateTimeOffset dateStored,
            Guid channelId, Guid userId, string messageText) : this(number, sentByName, sentByExternalUser, dateStored,
            channelId, userId, messageText,
                                                                    null)
        { }

        public ReceivedMessageInfo(long number, string sentByName, bool sentByExternalUser, DateTimeOffset dateStored,
            Guid channelId, Guid userId, string messageText, string eventType): base (messageText, eventType)
        {
            Number = number;
            SentByName = sentByName;
            SentByExternalUser = sentByExternalUser;
            DateStored = dateStored;
            ChannelId = channelId;
            UserId = userId;
        }

        [DataMember]
        public long Number { get; set; }
        
        [DataMember]
        public string SentByName { get; set; }

        [DataMember]
        public bool SentByExternalUser { get; set; }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer away from this DateTimeOffset, so XML carries the value
        /// through DateStoredString instead; DataContractSerializer still uses this member.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public DateTimeOffset DateStored { get; set; }

        [DataMember]
        public Guid ChannelId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// Not a DataMember. The getter writes the round-trip "o" format, which keeps fractional
        /// seconds and the offset; the setter parses it back with RoundtripKind and throws on a
        /// null or malformed string.
        /// </summary>
        public string DateStoredString
        {
            get
            {
                return DateStored.ToString("o");
            }

            set
            {
                DateStored = DateTimeOffset.Parse(value, null, DateTimeStyles.RoundtripKind);
            }
        }
    }
}
