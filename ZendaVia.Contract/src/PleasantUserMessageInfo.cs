/*
 * A message sent by a named user into a specific channel, carrying the channel GUID and the
 * sender's credentials alongside the inherited text and event type; IChatAdminContract.SendMessage
 * accepts it.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public class PleasantUserMessageInfo : MessageInfo
    {
        /// <summary>
        /// Leaves EventType null.
        /// </summary>
        public PleasantUserMessageInfo(Guid channelId, PleasantUserInfo userInfo, string messageText) : this(channelId, userInfo, messageText, null)
        { }
        public PleasantUserMessageInfo(Guid channelId, PleasantUserInfo userInfo, string messageText, string eventType): base(messageText, eventType)
        {
            ChannelId = channelId;
            UserInfo = userInfo;
        }

        [DataMember]
        public Guid ChannelId { get; set; }

        [DataMember]
        public PleasantUserInfo UserInfo { get; set; }
    }
}
