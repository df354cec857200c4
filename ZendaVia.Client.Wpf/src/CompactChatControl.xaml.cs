/*
 * A compact chat view that shows LogText and raises the bubbling SendClick routed event when its
 * send button is clicked. When loaded, it registers its parent window as a feed window with
 * ChatStateManager, and it unregisters that window when it closes. While such a window is not
 * minimized, the chat state becomes Feed unless a chat window or an override takes priority.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZendaVia.Client.Wpf
{
	/// <summary>
	/// Interaction logic for CompactChatControl.xaml
	/// </summary>
	public partial class CompactChatControl : UserControl 
	{
		public static readonly DependencyProperty LogTextProperty =
			DependencyProperty.Register("LogText", typeof(string), typeof(CompactChatControl));

		public static readonly RoutedEvent SendClickEvent =
			EventManager.RegisterRoutedEvent("SendClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CompactChatControl));
		
		public CompactChatControl()
		{
			InitializeComponent();
		}

		public string LogText
		{
			get { return (string)GetValue(LogTextProperty); }
			set { SetValue(LogTextProperty, value); }
		}

		public event RoutedEventHandler SendClick
		{
			add { AddHandler(SendClickEvent, value); }
			remove { RemoveHandler(SendClickEvent, value); }
		}

		void SendButton_Click(object sender, RoutedEventArgs e)
		{
			RaiseEvent(new RoutedEventArgs(SendClickEvent));
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			var window = Window.GetWindow(this);
			// The window is null when the control is not hosted in a Window; in that case nothing
			// is registered.
			if(window!=null)	{
				window.Closed += ParentWindow_Closed;
				ChatStateManager.Instance.RegisteredFeedWindows.Add(window);
			}
		}


		/// <summary>
		/// Static, so one handler works for any window. It unsubscribes itself so the closed window
		/// keeps no link to it.
		/// </summary>
		private static void ParentWindow_Closed(object sender, EventArgs e)
		{
			ChatStateManager.Instance.RegisteredFeedWindows.Remove((Window)sender);
			((Window)sender).Closed -= ParentWindow_Closed;
		}
	}
}
