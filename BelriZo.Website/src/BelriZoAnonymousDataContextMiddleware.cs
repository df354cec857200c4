/*
 * OWIN middleware that, for each request, builds an anonymous data context from an empty user id,
 * the client IP and a web audit session type, and installs it as the ambient context before
 * calling the rest of the pipeline.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using BelriZo.Business;
using BelriZo.Business.Data;
using Pleasant.DependencyInjection;
using Microsoft.Owin.Security.OAuth;


namespace BelriZo.Website
{
    public class BelriZoAnonymousDataContextMiddleware : OwinMiddleware
    {
        public BelriZoAnonymousDataContextMiddleware(OwinMiddleware next)
            : base(next)
        {
        }

        public override Task Invoke(IOwinContext context)
        {
            var dataContext = new BelriZoDataContext(Guid.Empty, "anonymous", context.Request.RemoteIpAddress, "OWIN_Anonymous", AuditSessionType.Web);
            // This is set before Next.Invoke, so later middleware and handlers in the same request
            // find this context unless they replace it.
            Service.Get<AmbientBelriZoDataContextProvider>().SetContext(dataContext);

            return Next.Invoke(context);
        }
    }
}
