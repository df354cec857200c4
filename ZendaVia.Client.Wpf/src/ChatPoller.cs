/*
 * Fetches chat messages on a timer whose interval follows ChatStateManager.ChatState. Each batch
 * of messages is confirmed first and then passed to the handler on the application dispatcher.
 * Polling runs only while Running is true; timer ticks and state changes both funnel through
 * PollIfNeeded. A separate six-hourly timer asks shouldIShutUp whether chat should be turned off;
 * a true answer sets and saves Settings.Default.DisableChat, after which PollBlocking fetches
 * nothing.
 */
using System;
using System.Linq;
using Pleasant.Core;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using ZendaVia.Client.Wpf.Properties;
using ZendaVia.Contract;

namespace ZendaVia.Client.Wpf
{
	public class ChatPoller
	{
		private bool _Running;
		/// <summary>
		/// Starting at DateTime.MinValue makes the first PollIfNeeded call while Running poll at
		/// once.
		/// </summary>
		private DateTime _LastPoll = DateTime.MinValue;
		private readonly DispatcherTimer _GetMessagesTimer = new DispatcherTimer();
		private readonly DispatcherTimer _ShouldIShutUpTimer = new DispatcherTimer();

		private TimeSpan _PollingFrequency;
		private readonly Func<IEnumerable<ReceivedMessageInfo>> _GetMessages;
		private readonly Action<IEnumerable<ReceivedMessageInfo>> _ConfirmMessages;
		private readonly Action<IEnumerable<ReceivedMessageInfo>> _HandleMessages;
		private readonly Func<bool> _ShouldIShutUp;

		public ChatPoller(Func<IEnumerable<ReceivedMessageInfo>> getMessages, Action<IEnumerable<ReceivedMessageInfo>> confirmMessages, Action<IEnumerable<ReceivedMessageInfo>> handleMessages, Func<bool> shouldIShutUp)
		{
			_ShouldIShutUp = shouldIShutUp;

			_ShouldIShutUpTimer.Interval = new TimeSpan(6, 0, 0);
			_ShouldIShutUpTimer.Tick += (e, l) => CheckIfIShouldShutUp();
			_ShouldIShutUpTimer.Start();

			// The check runs once at construction and then on each six-hour tick.
			CheckIfIShouldShutUp();

			_GetMessages = getMessages;
			_ConfirmMessages = confirmMessages;
			_HandleMessages = handleMessages;

			_GetMessagesTimer.Tick += (e, l) => PollIfNeeded();

			ChatStateManager.Instance.PropertyChanged += ChatStateManager_PropertyChanged;
			// This starts the message timer even before Running is set, but its ticks do nothing
			// until Running is true.
			UpdatePollingFrequency();
		}

		private void CheckIfIShouldShutUp()
		{
			if (!Settings.Default.DisableChat)
			{
				// The settings change and the timer stop are marshalled through the dispatcher so
				// they happen on the UI thread.
				SimpleBackgroundWorker.ExceptionSafeDoWork(() =>
				{
					if (_ShouldIShutUp())
					{
						Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
							{
								Settings.Default.DisableChat = true;
								Settings.Default.Save();
								_ShouldIShutUpTimer.Stop();
							}));

					}
				});
			}
			else
			{
				// Once chat is already disabled, there is nothing more to check, so the timer
				// stops for good.
				_ShouldIShutUpTimer.Stop();
			}		
		}
		
		public bool Running
		{
			get { return _Running; }
			set
			{
				_Running = value;
				if (_Running) {
					_GetMessagesTimer.Start();
					// Turning polling on checks right away instead of waiting a full interval.
					PollIfNeeded();
				}
				else {
					_GetMessagesTimer.Stop();
				}
			}
		}

		void ChatStateManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ChatState") {
				UpdatePollingFrequency();
			}
		}

		void UpdatePollingFrequency()
		{
			switch (ChatStateManager.Instance.ChatState) {
				case ChatState.Invisible:
					// For example, Realtime polls every 2 seconds, Feed every 5 minutes and
					// Invisible every 5 days; any other state throws.
					_PollingFrequency = TimeSpan.FromDays(5);
					break;
				case ChatState.Feed:
					_PollingFrequency = TimeSpan.FromMinutes(5);
					break;
				case ChatState.Realtime:
					_PollingFrequency = TimeSpan.FromSeconds(2);
					break;
				default:
					throw new Exception();
			}

			// Stopping before setting the interval restarts the countdown with the new value.
			_GetMessagesTimer.Stop();
			_GetMessagesTimer.Interval = _PollingFrequency;
			_GetMessagesTimer.Start();
			
			PollIfNeeded();
		}

		public void PollIfNeeded()
		{
			// Polls only when the time since the last poll exceeds the interval, so a tick that
			// arrives early or a state change does not cause a double fetch.
			if (Running && DateTime.Now - _LastPoll > _PollingFrequency)
				PollNonblocking();
		}

		void PollNonblocking()
		{
			if(!Running)
				throw new Exception("Can not force polling when polling is disabled");

			_LastPoll = DateTime.Now;
			// The timer is paused around the hand-off and restarted afterwards, so the next tick
			// comes a full interval after this poll.
			_GetMessagesTimer.Stop();
			SimpleBackgroundWorker.ExceptionSafeDoWork(PollBlocking);
			_GetMessagesTimer.Interval = _PollingFrequency;
			_GetMessagesTimer.Start();
		}

		void PollBlocking()
		{
			if (Settings.Default.DisableChat == false)
			{
				var messages = _GetMessages();
				if (messages != null && messages.Any())
				{
					//Confirm that we got the messages so they aren't delivered again
					_ConfirmMessages(messages);
					Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, _HandleMessages, messages);
				}
			}
			// Stamping the time again after the fetch measures the next interval from when this
			// poll finished.
			_LastPoll = DateTime.Now;
		}
	}
}
