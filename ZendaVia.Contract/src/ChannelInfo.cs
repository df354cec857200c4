/*
 * Carries one chat channel's summary across the service boundary: its id, last-message date and
 * number, the external user and their details, a user name and email, and product version
 * information. Only the constructor sets all eight members at once. DataContractSerializer does
 * not run constructors when it deserializes, so it fills the members through the public setters
 * instead.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public class ChannelInfo
    {
        public ChannelInfo(Guid channelId, DateTimeOffset? dateLastMessage, long? lastMessageNumber, Guid? externalUserId,
            ExternalUserInfo externalUserInfo, string userName, string userEmail,
            ProductExpandedDefinition productVersionInfo)
        {
            ChannelId = channelId;
            DateLastMessage = dateLastMessage;
            LastMessageNumber = lastMessageNumber;
            ExternalUserId = externalUserId;
            ExternalUserInfo = externalUserInfo;
            UserName = userName;
            UserEmail = userEmail;
            ProductVersionInfo = productVersionInfo;
        }

        [DataMember]
        public Guid ChannelId { get; set; }

        /// <summary>
        /// Nullable, as are LastMessageNumber and ExternalUserId, so a channel can be sent with
        /// these left unset.
        /// </summary>
        [DataMember]
        public DateTimeOffset? DateLastMessage { get; set; }
        [DataMember]
        public long? LastMessageNumber { get; set; }

        [DataMember]
        public Guid? ExternalUserId { get; set; }
        [DataMember]
        public ExternalUserInfo ExternalUserInfo { get; set; }

        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string UserEmail { get; set; }
        [DataMember]
        public ProductExpandedDefinition ProductVersionInfo { get; set; }
    }
}
