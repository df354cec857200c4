using System;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using Pleasant.Net;

namespace Pleasant.Web.Mvc.AlertMessenger
{
	public class CookieMvcAlertMessengerRedirectCache : IMvcAlertMessengerRedirectCache
	{
		private const string CookiePrefix = "Alert_";

		public void Set(HttpContextBase context, string sessionId, IEnumerable<AlertMessage> messages)
		{
			var cookies = context?.Response.Cookies ?? throw new InvalidOperationException("Cookie collection not present");
			// The cookie name carries the session id, so each session's messages live in a
			// separate cookie.
			// Encoded: the commas, quotes and spaces of the JSON are no cookie characters, and ASP.NET
			// splits a request's cookies at commas.
			var cookie = new HttpCookie(CookiePrefix + sessionId, HttpUtility.UrlEncode(JsonConvert.SerializeObject(messages)))
			{
				// Add for only two minutes. If the client has not retrieved the messages from the ajax request, we are assuming
				// something failed.
				Expires = DateTime.UtcNow.AddMinutes(2),
				HttpOnly = true,
			};

			cookies.Add(cookie);
		}

		public IEnumerable<AlertMessage> Get(HttpContextBase context, string sessionId)
		{
			var cookies = context?.Request.Cookies ?? throw new InvalidOperationException("Request cookie collection not present");

			string value = cookies[CookiePrefix + sessionId]?.Value;
			// A missing or empty cookie returns null rather than an empty list.
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}

			var messages = JsonConvert.DeserializeObject<IEnumerable<AlertMessage>>(HttpUtility.UrlDecode(value));

			// Remove, immediately.
			(context.Response.Cookies ?? throw new InvalidOperationException("Response cookie collection not present")).Add(new HttpCookie(CookiePrefix + sessionId)
			{
				Expires = DateTime.UtcNow.AddYears(-1),
				HttpOnly = true
			});

			return messages;
		}
	}
}
