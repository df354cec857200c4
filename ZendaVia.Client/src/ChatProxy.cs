/*
 * Gives client code a WCF proxy for the chat contract, built on ClientBase, which opens the
 * channel from application configuration or from a binding and address passed in. Each contract
 * method hands its arguments to Channel unchanged and returns the service's result as is.
 */
using ZendaVia.Contract;
using System.Collections.Generic;
using System.ServiceModel;

namespace ZendaVia.Client
{
    public class ChatProxy : ClientBase<IChatContract>, IChatContract
    {
        /// <summary>
        /// Uses the contract's default endpoint from the application configuration.
        /// </summary>
        public ChatProxy()
        {
        }
        public ChatProxy(string endpointConfigurationName) 
            : base(endpointConfigurationName)
        {
        }
        /// <summary>
        /// Takes the binding settings from the named endpoint but overrides its address.
        /// </summary>
        public ChatProxy(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }
        public ChatProxy(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }
        /// <summary>
        /// Sets up the endpoint entirely in code, without reading configuration.
        /// </summary>
        public ChatProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }


        public void SendMessage(ExternalUserMessageInfo messageInfo)
        {
            Channel.SendMessage(messageInfo);
        }
        public IEnumerable<ReceivedMessageInfo> GetMessages(ExternalUserInfo userInfo)
        {
            return Channel.GetMessages(userInfo);
        }
        public void ConfirmMessagesReceived(ExternalUserInfo userInfo, long lastMessageNumber)
        {
            Channel.ConfirmMessagesReceived(userInfo, lastMessageNumber);
        }
        public bool ShouldIShutUp(ExternalUserInfo userInfo)
        {
            return Channel.ShouldIShutUp(userInfo);
        }
    }
}
