/*
 * Sends chat messages over WCF to a fixed remote service, tagging each message with user details
 * that Start gathers once. One shared instance holds the HTTPS binding and the endpoint. Start
 * must run before SendMessage, or a null UserInfo goes into every message. Each send uses a new
 * proxy.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Pleasant.Core;
using Pleasant.Extensions;
using Pleasant.Watchers;
using ZendaVia.Client;
using ZendaVia.Contract;

namespace ZendaVia.Client.Mvc
{
	public class ZendaViaManager : WatcherBase
	{
		private static ZendaViaManager _Instance;
		private readonly Binding _Binding;
		private readonly EndpointAddress _EndpointAddress;
		
		protected ZendaViaManager()
		{
			_Binding = new BasicHttpBinding();
			((BasicHttpBinding)_Binding).Security.Mode = BasicHttpSecurityMode.Transport;
			_EndpointAddress = new EndpointAddress("https://chatservice.example/ZendaVia/V3");
			SentMessagesCount = 0;
		}
		
		public static ZendaViaManager Instance
		{
			get
			{
				// The first access creates the instance, and later accesses return that same
				// object.
				if (_Instance == null)
				{
					_Instance = new ZendaViaManager();
				}
				
				return _Instance;
			}
		}
		
		public int SentMessagesCount { get; set; }
		
		public void Start(string registrationInfo, string registrationKeyHash)
		{
			string distributionChannel = ConfigurationManager.AppSettings["DistributionChannel"];
			// The application name is the file name, without extension, of the assembly that
			// called Start.
			UserInfo = new ExternalUserInfo(Pleasant.DependencyInjection.Service.Get<Pleasant.EnvironmentInfo.IUserIdentifierProvider>().UniqueIdentifier, Path.GetFileNameWithoutExtension(Assembly.GetCallingAssembly().Location), "N/A", distributionChannel, registrationInfo, registrationKeyHash, Environment.OSVersion.VersionString, CoreEnvironment.NewestFrameworkAvailable);
		}
		
		public ExternalUserInfo UserInfo { get; protected set; }
		
		public bool SendMessage(string messageText)
		{
			return SendMessage(messageText, null);
		}
		
		public bool SendMessage(string messageText, string eventType)
		{
			string disableChat = ConfigurationManager.AppSettings["DisableChat"];
			
			// "True" in any letter case stops the send, so the service is never contacted and the
			// count stays unchanged.
			if (string.Equals("True", disableChat, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			
			ExternalUserMessageInfo messageInfo = new ExternalUserMessageInfo(UserInfo, messageText, eventType);
			ChatProxy client = new ChatProxy(_Binding, _EndpointAddress);
			
			try
			{
				client.SendMessage(messageInfo);
				// If the send or the Close throws, the catch aborts the channel and returns false,
				// so SentMessagesCount rises only when both succeed.
				client.Close();
				SentMessagesCount += 1;
				return true;
			}
			catch
			{
				client.Abort();
				return false;
			}
		}
	}
}
