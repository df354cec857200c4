/*
 * Keeps one user's chat conversation with a remote service over an HTTPS SOAP binding, and stores
 * the messages it receives in isolated storage. Start builds the user identity, reloads stored
 * messages and hands the fetch, confirm, add and shut-up callbacks to a ChatPoller. SendMessage
 * and GetAndConfirmMessages run the same fetch-confirm-add sequence on demand. Each service call
 * opens a new proxy, closes it on success and aborts it on any exception. Every method that
 * creates a proxy first checks the DisableChat setting.
 */
namespace ZendaVia.Client.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.Configuration;
	using System.IO;
	using System.IO.IsolatedStorage;
	using System.Linq;
	using System.Security.Policy;
	using System.Reflection;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.Xml.Serialization;
	using Pleasant;
	using Pleasant.Core;
	using Pleasant.Extensions;
	using Pleasant.Watchers;
	using ZendaVia.Client.Wpf.Properties;
	using ZendaVia.Contract;
	using SelviTia.Support.Wpf;

	public class ZendaViaManager : WatcherBase
	{
		/// <summary>
		/// Created on first access to Instance and reused after that.
		/// </summary>
		private static ZendaViaManager _Instance;
		private readonly Binding _Binding;
		private readonly EndpointAddress _EndpointAddress;
		/// <summary>
		/// Evidence that scopes the isolated store; Start sets it, and LoadMessages and
		/// StoreMessages read it.
		/// </summary>
		private Object _AssemblyIdentity;

		public static ZendaViaManager Instance
		{
			get
			{
				if (ZendaViaManager._Instance == null)
				{
					ZendaViaManager._Instance = new ZendaViaManager();
				}

				return ZendaViaManager._Instance;
			}
		}

		/// <summary>
		/// Messages starts empty so it can be used before Start; LoadMessages replaces it when a
		/// stored file deserializes.
		/// </summary>
		protected ZendaViaManager()
		{
			this._Binding = new BasicHttpBinding();
			((BasicHttpBinding)this._Binding).Security.Mode = BasicHttpSecurityMode.Transport;

			this._EndpointAddress = new EndpointAddress("https://chatservice.example/ZendaVia/V3");

			this.Messages = new ObservableList<ReceivedMessageInfo>();
			this.SentMessagesCount = 0;
		}

		public Int32 SentMessagesCount { get; set; }

		/// <summary>
		/// Throws on a second call, since ChatPoller is set by then. The identity is set before
		/// LoadMessages because the store depends on it, and messages load before polling starts.
		/// </summary>
		public void Start(String registrationInfo, String registrationKeyHash)
		{
			if (this.ChatPoller != null)
			{
				throw new Exception("ZendaViaManager is already started!");
			}

			// For example, an entry assembly Foo.exe gives "FooMessages".
			this._AssemblyIdentity = new Url(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location) + "Messages");

			var distributionChannel = ConfigurationManager.AppSettings["DistributionChannel"];

			this.UserInfo = new ExternalUserInfo(Pleasant.DependencyInjection.Service.Get<Pleasant.EnvironmentInfo.IUserIdentifierProvider>().UniqueIdentifier, Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location), "23010", distributionChannel, registrationInfo, registrationKeyHash, Environment.OSVersion.VersionString, CoreEnvironment.NewestFrameworkAvailable);

			this.LoadMessages();

			this.ChatPoller = new ChatPoller(this.GetMessages, this.ConfirmMessages, this.AddMessages, this.ShouldIShutUp) { Running = true };
		}

		public ExternalUserInfo UserInfo { get; protected set; }

		public IObservableList<ReceivedMessageInfo> Messages { get; protected set; }

		public ChatPoller ChatPoller { get; protected set; }

		public IEnumerable<ReceivedMessageInfo> OrderedMessages
		{
			get
			{
				return this.Getter(() => this.OrderedMessages, () => this.Messages.OrderBy(m => m.Number));
			}
		}

		public String MessageLog
		{
			get
			{
				// Writes one line per message as "[local time] <name> text", with a newline
				// between lines but none after the last. Without a sender name, the author is
				// "You" or "Customer Support". An empty list gives an empty string.
				return this.Getter(() => this.MessageLog, () => this.OrderedMessages.Aggregate(String.Empty, (previous, m) => previous + "[" + m.DateStored.LocalDateTime + "] <" + (m.SentByName ?? (m.SentByExternalUser ? "You" : "Customer Support")) + "> " + m.MessageText + (m == this.OrderedMessages.Last() ? String.Empty : "\n")));
			}
		}

		/// <summary>
		/// Returns true only when the send and the following fetch-confirm both succeed; on any
		/// exception it aborts, returns false and leaves SentMessagesCount unchanged.
		/// </summary>
		public Boolean SendMessage(String messageText)
		{
			if (Settings.Default.DisableChat)
			{
				return false;
			}

			var message = new ExternalUserMessageInfo(this.UserInfo, messageText);

			var client = new ChatProxy(this._Binding, this._EndpointAddress);

			try
			{
				client.SendMessage(message);

				// Fetches replies on the same proxy before closing it.
				this.GetAndConfirmMessages(client);

				client.Close();

				this.SentMessagesCount++;

				return true;
			}
			catch
			{
				client.Abort();
			}

			return false;
		}

		public void GetAndConfirmMessages()
		{
			if (Settings.Default.DisableChat)
			{
				return;
			}

			var client = new ChatProxy(this._Binding, this._EndpointAddress);

			try
			{
				this.GetAndConfirmMessages(client);

				client.Close();
			}
			catch
			{
				client.Abort();
			}
		}

		/// <summary>
		/// Returns true when chat is disabled and false when the call fails.
		/// </summary>
		private Boolean ShouldIShutUp()
		{
			if (Settings.Default.DisableChat)
			{
				return true;
			}

			var client = new ChatProxy(this._Binding, this._EndpointAddress);

			try
			{
				var result = client.ShouldIShutUp(this.UserInfo);

				client.Close();

				return result;
			}
			catch
			{
				client.Abort();
			}

			return false;
		}

		/// <summary>
		/// Confirms before adding locally; if confirming throws, the messages are never added or
		/// stored.
		/// </summary>
		private void GetAndConfirmMessages(IChatContract client)
		{
			var messages = this.GetMessages(client);

			this.ConfirmMessages(client, messages);

			this.AddMessages(messages);
		}

		private IEnumerable<ReceivedMessageInfo> GetMessages(IChatContract client)
		{
			return client.GetMessages(this.UserInfo);
		}

		/// <summary>
		/// Returns null when chat is disabled or the call fails.
		/// </summary>
		private IEnumerable<ReceivedMessageInfo> GetMessages()
		{
			if (Settings.Default.DisableChat)
			{
				return null;
			}

			var client = new ChatProxy(this._Binding, this._EndpointAddress);

			try
			{
				var result = this.GetMessages(client);

				client.Close();

				return result;
			}
			catch
			{
				client.Abort();
			}

			return null;
		}

		/// <summary>
		/// Confirms up to the highest Number: for 4, 7, 5 it sends 7. An empty batch sends nothing.
		/// </summary>
		private void ConfirmMessages(IChatContract client, IEnumerable<ReceivedMessageInfo> messages)
		{
			if (messages.Any())
			{
				client.ConfirmMessagesReceived(this.UserInfo, messages.Max(mi => mi.Number));
			}
		}

		private void ConfirmMessages(IEnumerable<ReceivedMessageInfo> messages)
		{
			if (Settings.Default.DisableChat)
			{
				return;
			}

			var client = new ChatProxy(this._Binding, this._EndpointAddress);

			try
			{
				this.ConfirmMessages(client, messages);

				client.Close();
			}
			catch
			{
				client.Abort();
			}
		}

		private void AddMessages(IEnumerable<ReceivedMessageInfo> messages)
		{
			// Skips numbers already held: with {1, 2} stored and {2, 3} incoming, only 3 is added.
			this.Messages.AddRange(messages.Where(newMessage => !this.Messages.Any(receivedMessage => receivedMessage.Number == newMessage.Number)));

			// Rewrites the whole list after each merge.
			this.StoreMessages();
		}

		private void StoreMessages()
		{
			using (var dataFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, this._AssemblyIdentity))
			{
				// FileMode.Create replaces any earlier file.
				using (var dataStream = new IsolatedStorageFileStream("Messages.xml", FileMode.Create, dataFile))
				{
					using (var writer = new StreamWriter(dataStream))
					{
						var dataSerializer = new XmlSerializer(typeof(ObservableList<ReceivedMessageInfo>));

						dataSerializer.Serialize(writer, this.Messages);
					}
				}
			}
		}

		/// <summary>
		/// A missing file leaves Messages unchanged. XML that fails to deserialize marks the file
		/// for deletion.
		/// </summary>
		private void LoadMessages()
		{
			var deleteFile = false;

			using (var dataFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, this._AssemblyIdentity))
			{
				try
				{
					using (var dataStream = new IsolatedStorageFileStream("Messages.xml", FileMode.Open, dataFile))
					{
						using (var reader = new StreamReader(dataStream))
						{
							var dataSerializer = new XmlSerializer(typeof(ObservableList<ReceivedMessageInfo>));

							try
							{
								this.Messages = (IObservableList<ReceivedMessageInfo>)dataSerializer.Deserialize(reader);
							}
							catch (InvalidOperationException)
							{
								deleteFile = true;
							}
						}
					}

					// Deletes only after the stream's using block has closed the file.
					if (deleteFile)
					{
						dataFile.DeleteFile("Messages.xml");
					}
				}
				catch (FileNotFoundException)
				{
				}
			}
		}
	}
}
