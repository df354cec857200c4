/*
 * Contract for holding a session's alert messages from one request until a later request reads
 * them back.
 */
using System.Collections.Generic;
using System.Web;

namespace Pleasant.Web.Mvc.AlertMessenger
{
	public interface IMvcAlertMessengerRedirectCache
	{
		void Set(HttpContextBase context, string sessionId, IEnumerable<AlertMessage> messages);

		IEnumerable<AlertMessage> Get(HttpContextBase context, string sessionId);
	}
}
