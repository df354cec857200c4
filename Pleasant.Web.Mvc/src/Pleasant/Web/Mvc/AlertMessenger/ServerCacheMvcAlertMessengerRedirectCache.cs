using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Caching;
using Pleasant.Logging;

namespace Pleasant.Web.Mvc.AlertMessenger
{
	public class ServerCacheMvcAlertMessengerRedirectCache : IMvcAlertMessengerRedirectCache
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		public void Set(HttpContextBase context, string sessionId, IEnumerable<AlertMessage> messages)
		{
			var cache = context?.Cache ?? throw new InvalidOperationException("Cache not present");

			// NotRemovable keeps memory pressure from evicting the item, so it leaves only by
			// expiry or by Get.
			cache.Insert(
				sessionId,
				messages,
				null,
				// The cache will remove this object in 30 seconds. If the client does not retrieve the messages
				// from an ajax request, the server assumes something happened.
				DateTime.Now.AddSeconds(30),
				TimeSpan.Zero,
				CacheItemPriority.NotRemovable,
				OnCacheRemoveCallback);
		}

		public IEnumerable<AlertMessage> Get(HttpContextBase context, string sessionId)
		{
			// Remove returns null when the item is absent or already expired, so a second Get
			// yields null.
			var cache = context?.Cache ?? throw new InvalidOperationException("Cache not present");

			// Remove the thing but return it.
			return cache.Remove(sessionId) as IEnumerable<AlertMessage>;
		}

		private static void OnCacheRemoveCallback(string key, object value, CacheItemRemovedReason reason)
		{
			// Removed means Get took the messages; any other reason, such as expiry, means they
			// were never delivered.
			if (reason == CacheItemRemovedReason.Removed)
			{
				// We removed it on purpose. No worries.
				return;
			}

			var messages = (IEnumerable<AlertMessage>)value;

			// This callback runs outside any request, so it can only log the loss.
			Log.WarnFormat("Alert messages for session {0} were removed before being used. {1} messages lost. Reason: {2}", key, messages.Count(), reason);

			if (Log.IsTraceEnabled)
			{
				foreach (var message in messages)
				{
					Log.TraceFormat("<{0}> {1}: {2}", message.Type, message.Title, message.Message);
				}
			}
		}
	}
}
