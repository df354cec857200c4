using System;
using System.Web;

namespace Pleasant.Extensions
{
    /// <summary>
    /// Notes the request an exception happened in on the exception, for the log.
    /// </summary>
    public static class ExceptionExtensions
    {
        public static void AddContext(this Exception exception, HttpContextBase context)
        {
            exception.Data["Url"] = context.Request.RawUrl;
            exception.Data["User"] = context.User != null ? context.User.Identity.Name : null;
        }
    }
}
