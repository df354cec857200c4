using System;
using System.Web;
using Pleasant.Extensions;

namespace Pleasant.Web.Mvc.AlertMessenger
{
    /// <summary>
    /// Sends alerts to the page of the current request.
    /// </summary>
    public static class AlertMessenger
    {
        /// <summary>
        /// A new wrapper on each call still reaches one messenger per request, because the wrapper
        /// shares the request's items.
        /// </summary>
        private static IAlertMessenger Current
        {
            // Outside a request HttpContext.Current is null, and the wrapper's constructor throws.
            get { return new HttpContextWrapper(HttpContext.Current).MvcAlertMessenger(); }
        }

        public static void Success(string message) { Current.Success(message); }

        public static void Success(string title, string message) { Current.Success(title, message); }

        public static void Error(string message) { Current.Error(message); }

        public static void Error(string title, string message) { Current.Error(title, message); }

        public static void Alert(string message) { Current.Alert(message); }

        public static void Alert(string title, string message) { Current.Alert(title, message); }

        public static void Info(string message) { Current.Info(message); }

        public static void Info(string title, string message) { Current.Info(title, message); }

        public static void Exception(Exception exception, bool includeStackTrace = false) { Current.Exception(exception, includeStackTrace); }

        public static void Exception(string title, Exception exception, bool includeStackTrace = false) { Current.Exception(title, exception, includeStackTrace); }
    }
}
