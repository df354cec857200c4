// Stand-in for Microsoft.Owin.Host.SystemWeb (not served here): the OWIN context of a System.Web request.
using System.Collections;
using Microsoft.Owin;
using Microsoft.Owin.Host.SystemWeb;

namespace System.Web
{
    public static class HttpContextExtensions
    {
        public static IOwinContext GetOwinContext(this HttpContext context)
        {
            return Get(context.Items);
        }

        public static IOwinContext GetOwinContext(this HttpContextBase context)
        {
            return Get(context.Items);
        }

        private static IOwinContext Get(IDictionary items)
        {
            return items[OwinHttpModule.ContextKey] as IOwinContext
                ?? throw new InvalidOperationException("This request has no OWIN context: the OWIN host module did not run for it.");
        }
    }
}
