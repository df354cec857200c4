using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Pleasant.Web.Mvc.AlertMessenger
{
    /// <summary>
    /// The alerts of one request. The page that renders takes them; those left when the request
    /// ends in a redirect wait in the redirect cache, under an id the browser keeps in a cookie,
    /// and come first in the next request of that browser.
    /// </summary>
    public class MvcAlertMessenger : IAlertMessenger, IAlertMessageQueue
    {
        private const string IdCookieName = "AlertMessengerId";

        private readonly HttpContextBase _context;
        private readonly IMvcAlertMessengerRedirectCache _redirectCache;
        private List<AlertMessage> _messages;

        public MvcAlertMessenger(HttpContextBase context, IMvcAlertMessengerRedirectCache redirectCache)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (redirectCache == null) throw new ArgumentNullException("redirectCache");

            _context = context;
            _redirectCache = redirectCache;
        }

        private List<AlertMessage> Messages
        {
            get
            {
                if (_messages == null)
                {
                    var id = _context.Request.Cookies[IdCookieName]?.Value;
                    _messages = (id == null ? null : _redirectCache.Get(_context, id))?.ToList() ?? new List<AlertMessage>();
                }
                return _messages;
            }
        }

        public void Send(AlertMessage message)
        {
            Messages.Add(message);
        }

        public bool HasPendingMessages
        {
            get { return Messages.Any(); }
        }

        public IEnumerable<AlertMessage> RetrieveMessages()
        {
            var messages = Messages.ToList();
            Messages.Clear();
            return messages;
        }

        /// <summary>
        /// Hands the pending alerts to the redirect cache, for the page the browser is sent to.
        /// </summary>
        public void KeepForRedirect()
        {
            if (!HasPendingMessages) return;

            var id = _context.Request.Cookies[IdCookieName]?.Value ?? Guid.NewGuid().ToString("N");
            _context.Response.Cookies.Add(new HttpCookie(IdCookieName, id) { HttpOnly = true });
            _redirectCache.Set(_context, id, RetrieveMessages());
        }
    }
}
