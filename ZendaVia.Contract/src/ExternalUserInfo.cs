/*
 * Describes an external user's installation for the chat service: a user GUID plus product name,
 * version, distribution channel, registration text, registration key hash, system information and
 * a decimal framework value. It travels inside ExternalUserMessageInfo and ChannelInfo, serves as
 * the caller identity for every IChatContract call, and is returned by
 * IChatAdminContract.GetExternalUserInfo.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public class ExternalUserInfo
    {
        public ExternalUserInfo(Guid userGuid, string productName, string productVersion,
            string productDistributionChannel, string registrationInfo, string registrationKeyHash,
            string sysInfo, decimal newestFrameworkAvailable)
        {
            // The constructor only copies its arguments and validates nothing, so null strings
            // pass through unchanged.
            UserGuid = userGuid;
            ProductName = productName;
            ProductVersion = productVersion;
            ProductDistributionChannel = productDistributionChannel;
            RegistrationInfo = registrationInfo;
            RegistrationKeyHash = registrationKeyHash;
            SysInfo = sysInfo;
            NewestFrameworkAvailable = newestFrameworkAvailable;

        }

        [DataMember]
        public Guid UserGuid { get; set; }

        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public string ProductVersion { get; set; }
        [DataMember]
        public string ProductDistributionChannel { get; set; }
        [DataMember]
        public string RegistrationInfo { get; set; }
        [DataMember]
        public string RegistrationKeyHash { get; set; }
        [DataMember]
        public string SysInfo { get; set; }
        [DataMember]
        public decimal NewestFrameworkAvailable { get; set; }
    }
}
