/*
 * WCF service contract for the administrative side of the chat: registering and checking named
 * users, sending and reading channel messages, listing channels, and reporting on external users
 * and product versions. Named users identify themselves by passing a PleasantUserInfo with a name
 * and password on each call. The registration operations take a separate admin password string.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [ServiceContract]
    public interface IChatAdminContract
    {
        [OperationContract]
        bool IsPleasantUserRegistered(string adminPassword, string userName);

        [OperationContract]
        bool CheckPleasantUserPassword(PleasantUserInfo userInfo);

        [OperationContract]
        void SendMessage(PleasantUserMessageInfo messageInfo);

        [OperationContract]
        void RegisterPleasantUser(string adminPassword, PleasantUserInfo userInfo);

        /// <summary>
        /// Both filters are nullable, so callers may omit the channel or the starting message
        /// number.
        /// </summary>
        [OperationContract]
        IEnumerable<ReceivedMessageInfo> GetMessages(PleasantUserInfo userInfo, Guid? channelId, long? sinceMessageNumber);

        [OperationContract]
        IEnumerable<UserCountReportObj> GetUserCountReportData(DateTimeOffset start, DateTimeOffset end);

        [OperationContract]
        IEnumerable<GetMessageDayCountInfo> GetExternalUserGetMessageCounts(Guid externalUserGuid);

        [OperationContract]
        int GetProductVersionUserCount(ProductExpandedDefinition productExpandedDefinition);

        [OperationContract]
        ExternalUserInfo GetExternalUserInfo(Guid externalUserGuid);

        [OperationContract]
        IEnumerable<ChannelInfo> GetUserChannels(PleasantUserInfo userInfo);

        [OperationContract]
        IEnumerable<ChannelInfo> GetProductChannels(PleasantUserInfo userInfo);

        [OperationContract]
        ChannelInfo GetEveryoneChannel(PleasantUserInfo userInfo);

        [OperationContract]
        long? GetLastReadMessageNumber(Guid externalUserGuid);
    }
}
