/*
 * Declares one call that builds password-expiry message data from a data context. That is the
 * input type taken by one of the SendMessages overloads of IBelriZoNotificationService.
 */
using BelriZo.Business.Data;
using BelriZo.Business.Templates;
using System.Collections.Generic;
using BelriZo.Localization;
using Pleasant.Core;
using Pleasant.Processing;

namespace BelriZo.Business.Notifications
{
	public interface INotificationBusinessLayer
	{
		IEnumerable<PasswordExpiryMessageData> GatherEmailMessages(BelriZoDataContext dataContext);
	}
}
