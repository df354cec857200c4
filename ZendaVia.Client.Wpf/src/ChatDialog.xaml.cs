/*
 * A chat window that sends the control's text when the user asks to send. It clears the text on
 * success and shows a one-off thank-you after the first sent message. On load it registers itself
 * with ChatStateManager, and on close it unregisters, which moves the chat state between Realtime
 * and lower polling states.
 */
using System;
using System.Windows;
using Pleasant.Wpf.Components;

namespace ZendaVia.Client.Wpf
{
	/// <summary>
	/// Interaction logic for ChatDialog.xaml
	/// </summary>
	public partial class ChatDialog
	{
		public ChatDialog()
		{
			InitializeComponent();
		}

		void ChatControl_SendMessage(object sender, RoutedEventArgs e)
		{
			var success = ZendaViaManager.Instance.SendMessage(((ChatControl) sender).MessageText);
			// The text is cleared only on success, so a failed send keeps what the user typed for
			// a retry.
			if (success) {
				((ChatControl) sender).MessageText = String.Empty;
				// A count of exactly 1 means the thank-you appears only after the first successful
				// message.
				if (ZendaViaManager.Instance.SentMessagesCount == 1) {
					InfoDialog.DisplayMessage("Thank you for sending your message. All messages are read periodically throughout the week. Due to the volume of messages we receive, not all messages can be replied to.","Thank you");
				}
			}
			else {
				MessageBox.Show("There was a problem connecting to the chat server. Check your internet connection or email us from our website.");
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			ChatStateManager.Instance.RegisteredChatWindows.Add(this);
		}

		private void Window_Closed(object sender, System.EventArgs e)
		{
			ChatStateManager.Instance.RegisteredChatWindows.Remove(this);
		}
	}
}
