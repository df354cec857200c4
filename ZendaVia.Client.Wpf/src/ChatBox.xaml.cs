/*
 * A chat input control that raises the bubbling SendMessage routed event when its send button is
 * clicked or Enter is pressed. A host such as ChatDialog handles that event by reading MessageText
 * and clearing it. MessageText raises PropertyChanged on every set, so changes made in code reach
 * listeners, while MessageLog is a dependency property for the conversation text.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using ZendaVia.Client.Wpf.Properties;

namespace ZendaVia.Client.Wpf
{
	public partial class ChatControl : UserControl, INotifyPropertyChanged
	{
		public const string MessageTextProperty = "MessageText";
		string _MessageText;

		public static readonly DependencyProperty MessageLogProperty =
			DependencyProperty.Register("MessageLog", typeof (string), typeof (ChatControl));

		public static readonly RoutedEvent SendMessageEvent =
			EventManager.RegisterRoutedEvent("SendMessage", RoutingStrategy.Bubble, typeof (RoutedEventHandler),
			                                 typeof (ChatControl));

		public ChatControl()
		{
			InitializeComponent();
		}

		public string MessageLog
		{
			get { return (string) GetValue(MessageLogProperty); }
			set { SetValue(MessageLogProperty, value); }
		}

		public string MessageText
		{
			get { return _MessageText; }
			set
			{
				_MessageText = value;
				// Raised on every set, even when the value is unchanged, so clearing the text
				// after a send always notifies listeners.
				NotifyPropertyChanged(MessageTextProperty);
			}
		}

		void SendButton_Click(object sender, RoutedEventArgs e)
		{
			OnSendMessage();
		}

		public event RoutedEventHandler SendMessage
		{
			add { AddHandler(SendMessageEvent, value); }
			remove { RemoveHandler(SendMessageEvent, value); }
		}

		void OnSendMessage()
		{
			// The event bubbles, so any ancestor element can handle it without a direct reference
			// to this control.
			RaiseEvent(new RoutedEventArgs(SendMessageEvent));
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		void MessageTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Enter without Shift sends and is marked handled, so the key stops here. Shift+Enter
			// is not handled and passes on to the text box.
			if ((e.Key == Key.Return) && ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)) {
				OnSendMessage();
				e.Handled = true;
			}
		}

		void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Focusing on load lets the user type as soon as the control appears.
			messageTextBox.Focus();
		}
	}
}
