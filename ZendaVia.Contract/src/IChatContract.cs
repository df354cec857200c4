/*
 * WCF service contract for external users, who send messages, fetch pending ones, confirm receipt
 * up to a message number, and call ShouldIShutUp; each call is identified by an ExternalUserInfo.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [ServiceContract]
    public interface IChatContract
    {
        [OperationContract]
        void SendMessage(ExternalUserMessageInfo messageInfo);

        [OperationContract]
        IEnumerable<ReceivedMessageInfo> GetMessages(ExternalUserInfo userInfo);

        [OperationContract]
        void ConfirmMessagesReceived(ExternalUserInfo userInfo, long lastMessageNumber);

        [OperationContract]
        bool ShouldIShutUp(ExternalUserInfo userInfo);
    }
}
