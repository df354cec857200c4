/*
 * Works out how actively chat should poll from which windows are open. A set ChatStateOverride
 * wins; otherwise, any non-minimized registered chat window gives Realtime, any non-minimized feed
 * window gives Feed, and anything else gives Invisible. Windows add and remove themselves from the
 * two lists, and ChatPoller listens for ChatState changes to reset its interval.
 */
using System.Linq;
using System.Windows;
using Pleasant.Watchers;
using SelviTia.Support.Wpf;

namespace ZendaVia.Client.Wpf
{
	public class ChatStateManager : WatcherBase
	{
		public const string ChatStateOverrideProperty = "ChatStateOverride";

		#region Static Members

		private static ChatStateManager _Instance;
		public static ChatStateManager Instance
		{
			// Created lazily on first access; the constructor is protected, so this is the only
			// way to get an instance from outside.
			get { return _Instance ?? (_Instance = new ChatStateManager()); }
		}
		
		#endregion

		private ChatState? _ChatStateOverride;

		protected ChatStateManager()
		{
			RegisteredChatWindows = new ObservableList<Window>();
			RegisteredFeedWindows = new ObservableList<Window>();
		}
		
		public ChatState? ChatStateOverride
		{
			get { return _ChatStateOverride; }
			set
			{
				_ChatStateOverride = value;
				NotifyPropertyChanged(ChatStateOverrideProperty);
			}
		}

		public IObservableList<Window> RegisteredChatWindows { get; protected set; }
		public IObservableList<Window> RegisteredFeedWindows { get; protected set; }

		public ChatState ChatState
		{
			get
			{
				// A chat window outranks a feed window. For example, one minimized chat window
				// plus one open feed window gives Feed.
				return Getter(() =>
				              ChatState, ()
				              => ChatStateOverride.HasValue? ChatStateOverride.Value:
				              					  	RegisteredChatWindows.Any(w => w.WindowState != WindowState.Minimized)? ChatState.Realtime:
				              					 	RegisteredFeedWindows.Any(w => w.WindowState != WindowState.Minimized)? ChatState.Feed: ChatState.Invisible);
			}
		}
	}
}
