using System;
using System.Web;
using System.Web.Mvc;
using Pleasant.Web.Mvc.AlertMessenger;

namespace Pleasant.Extensions
{
    /// <summary>
    /// The alert messenger of a request, and the kinds of alert to send through a messenger. Where
    /// a title and a message are given, the title comes first.
    /// </summary>
    public static class AlertMessengerExtensions
    {
        private static readonly object ItemsKey = typeof(MvcAlertMessenger);

        /// <summary>
        /// One messenger per request, kept in its items; the redirect cache is the one registered,
        /// else the cookie cache.
        /// </summary>
        public static MvcAlertMessenger MvcAlertMessenger(this HttpContextBase context)
        {
            var messenger = context.Items[ItemsKey] as MvcAlertMessenger;
            if (messenger == null)
            {
                var cache = DependencyResolver.Current.GetService<IMvcAlertMessengerRedirectCache>() ?? new CookieMvcAlertMessengerRedirectCache();
                context.Items[ItemsKey] = messenger = new MvcAlertMessenger(context, cache);
            }
            return messenger;
        }

        public static void Send(this IAlertMessenger messenger, string title, string message, AlertMessageType type, bool autoDismiss = false, bool preserve = false)
        {
            messenger.Send(new AlertMessage(message, title, type, autoDismiss, preserve));
        }

        public static void Success(this IAlertMessenger messenger, string message) { messenger.Success(null, message); }

        public static void Success(this IAlertMessenger messenger, string title, string message) { messenger.Send(title, message, AlertMessageType.Success); }

        public static void Error(this IAlertMessenger messenger, string message) { messenger.Error(null, message); }

        public static void Error(this IAlertMessenger messenger, string title, string message) { messenger.Send(title, message, AlertMessageType.Error); }

        public static void Alert(this IAlertMessenger messenger, string message) { messenger.Alert(null, message); }

        public static void Alert(this IAlertMessenger messenger, string title, string message) { messenger.Send(title, message, AlertMessageType.Alert); }

        public static void Info(this IAlertMessenger messenger, string message) { messenger.Info(null, message); }

        public static void Info(this IAlertMessenger messenger, string title, string message) { messenger.Send(title, message, AlertMessageType.Info); }

        public static void Exception(this IAlertMessenger messenger, Exception exception, bool includeStackTrace = false)
        {
            messenger.Exception(null, exception, includeStackTrace);
        }

        /// <summary>
        /// An error with the exception's message, or its full text with the stack trace.
        /// </summary>
        public static void Exception(this IAlertMessenger messenger, string title, Exception exception, bool includeStackTrace = false)
        {
            messenger.Error(title, includeStackTrace ? exception.ToString() : exception.Message);
        }
    }
}
