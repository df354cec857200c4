/*
 * Declares a notification sender. It is marked injectable with zero-or-more cardinality, so
 * callers may find no implementation or several.
 */
using BelriZo.Business.Data;
using BelriZo.Business.Templates;
using System.Collections.Generic;
using BelriZo.Localization;
using Pleasant.Core;
using BeltaTor;
using Pleasant.Logging;
using Pleasant.Net.Mail;
using Pleasant.Processing;
using Pleasant.Templating;
using Pleasant.DependencyInjection;

namespace BelriZo.Business.Notifications
{
	[Injectable(InjectableCardinality.ZeroOrMore)]
	public interface IBelriZoNotificationService
	{
		void Send(BelriZoDataContext dataContext, IBelriZoNotificationArgs args, string usageComment = null);

		/// <summary>
		/// The two SendMessages overloads take ready-made messages, one for notification data and
		/// one for password-expiry data such as the output of
		/// INotificationBusinessLayer.GatherEmailMessages.
		/// </summary>
		void SendMessages(IEnumerable<NotificationMessageData> messages);

		void SendMessages(IEnumerable<PasswordExpiryMessageData> messages);

	}
}
