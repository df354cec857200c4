/*
 * Static helpers for Fiddler sessions: reading a Basic Authorization token, parsing and rewriting
 * cookies, removing a query parameter, and testing the URL for the PPASS auth and delay tokens.
 * Cookie removal works on a comma-joined copy of all Cookie headers, locates the cookie by name,
 * cuts it out and writes back one Cookie header with semicolons.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Web;
using Fiddler;

namespace BelriZo.Proxy
{
	public class ProxyUtils
	{
		public const string PPASS_AUTH_COOKIE_NAME = "PPASS_Auth";
		public const string ENCRYPTION_KEY = "00000000-0000-0000-0000-000000000000";
		public const string PPASS_AUTH_TOKEN_NAME = "PPASS_Auth_Post";
		public const string PPASS_DELAY_TOKEN_NAME = "PPASS_Delay_Post";
		/// <summary>
		/// Takes the first header named exactly Authorization whose value starts with Basic, splits
		/// on spaces and needs exactly two parts; "Basic dXNlcg==" yields token "dXNlcg==", while a
		/// double space gives three parts and false.
		/// </summary>
		public static bool IsBasicAuthentication(Session session, out string token)
		{
			token = null;
			var requestHeaders = session.oRequest.headers;
			var header =
				requestHeaders.FirstOrDefault(
					httpRequestHeader => httpRequestHeader.Name.Equals("Authorization") && httpRequestHeader.Value.StartsWith("Basic"));
			if (header == null)
				return false;
			var values = header.Value.Split(' ');
			if (values.Count() != 2)
				return false;
			token = values[1];
			return true;
		}
		public static CookieCollection GetCookies(IEnumerable<HTTPHeaderItem> headers, string urlString)
		{
			var headerCookies = GetCookieString(headers);
			var cookies = new CookieCollection();
			// With no Cookie header the empty collection is returned without building a Uri.
			if (headerCookies != "")
			{
				var cookieContainer = new CookieContainer();
				var uri = new Uri(urlString);
				// SetCookies expects a comma-separated list, which is why GetCookieString turns
				// semicolons into commas.
				cookieContainer.SetCookies(uri, headerCookies);
				cookies = cookieContainer.GetCookies(uri);
			}
			return cookies;
		}
		public static string GetCookieString(IEnumerable<HTTPHeaderItem> headers)
		{
			var cookieHeaders = headers.Where(h => h.Name == "Cookie").ToList();
			string headerCookies = "";
			if (cookieHeaders.Any())
			{
				// Several Cookie headers are joined with commas; "a=1; b=2" becomes "a=1, b=2".
				headerCookies = string.Join(",", cookieHeaders.Select(c => c.Value.Replace(';', ',')));
			}
			return headerCookies;
		}
		public static string RemoveQueryItem(string urlString, string itemToRemove)
		{
			var uri = new Uri(urlString);
			NameValueCollection queryParameters = HttpUtility.ParseQueryString(uri.Query);
			// Returns the URL unchanged when the parameter is absent; otherwise rebuilds the query
			// from the remaining parameters.
			if (queryParameters[itemToRemove] != null)
			{
				queryParameters.Remove(itemToRemove);
				var uriBuilder = new UriBuilder(urlString) { Query = queryParameters.ToString() };
				return uriBuilder.ToString();
			}
			return urlString;
		}
		public static void RemoveCookie(Session session, string cookieName)
		{
			var cookies = GetCookies(session.oRequest.headers, session.fullUrl);
			if (cookies[cookieName] != null)
			{
				var cookieString = GetCookieString(session.oRequest.headers);
				var start = IndexOfCookieName(cookieString, cookieName);
				// Trace for removing b from "a=1, b=2, c=3": start is 5, the next comma is at 8,
				// so 4 characters go and "a=1,  c=3" remains before commas become semicolons.
				var indexOfNextComma = cookieString.IndexOf(",", start, StringComparison.Ordinal);
				string newCookieString = indexOfNextComma > -1 ?
					cookieString.Remove(start, indexOfNextComma - start + 1) : // Replace comma as well
					cookieString.Substring(0, start);
				session.oRequest.headers.Remove("Cookie");
				session.oRequest.headers["Cookie"] = newCookieString.Replace(',', ';');
			}
		}
		private static int IndexOfCookieName(string cookieString, string cookieName)
		{
			// Accepts a hit only at the start or after a comma, and only when "=" follows;
			// removing "id" from "sid=1, id=2" skips index 1 and returns 7.
			var start = cookieString.IndexOf(cookieName, StringComparison.Ordinal);
			while (start > -1)
			{
				var before = cookieString.Substring(0, start).TrimEnd();
				var after = cookieString.Substring(start + cookieName.Length).TrimStart();
				if ((before.Length == 0 || before.EndsWith(",")) && after.StartsWith("="))
					return start;
				start = cookieString.IndexOf(cookieName, start + 1, StringComparison.Ordinal);
			}
			return -1;
		}
		public static string GetPPassAuthCookieName(Session session)
		{
			// Tunnel sessions get the name with "s" appended, giving PPASS_Auths.
			return PPASS_AUTH_COOKIE_NAME + (session.isTunnel ? "s" : "");
		}
		public static void StripPPassCookie(Session session)
		{
			RemoveCookie(session, PPASS_AUTH_COOKIE_NAME);
		}
		public static bool ContainsAuthToken(Session session)
		{
			var uri = new Uri(session.fullUrl);
			NameValueCollection queryParameters = HttpUtility.ParseQueryString(uri.Query);
			// Only presence is checked, so an empty value such as "?PPASS_Auth_Post=" still
			// counts.
			return queryParameters[PPASS_AUTH_TOKEN_NAME] != null;
		}
		public static bool ContainsDelayToken(Session session)
		{
			var uri = new Uri(session.fullUrl);
			NameValueCollection queryParameters = HttpUtility.ParseQueryString(uri.Query);
			return queryParameters[PPASS_DELAY_TOKEN_NAME] != null;
		}		
	}
}
