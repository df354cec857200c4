using System;
using System.Threading.Tasks;
using BelriZo.Web.LiveDemo;
using Microsoft.Owin;
using Microsoft.Owin.Extensions;

namespace BelriZo.MultiTenantDemo
{
    /// <summary>
    /// Puts MultiTenantOwinMiddleware in the site's pipeline (the site's start adds the live demo's middleware),
    /// the rest of the pipeline after it.
    /// </summary>
    public class MultiTenantLiveDemoMiddlewareProvider : ILiveDemoMiddlewareProvider
    {
        public Func<IOwinContext, Func<Task>, Task> Build()
        {
            return (context, next) => new MultiTenantOwinMiddleware(new UseHandlerMiddleware(null, (c, rest) => next())).Invoke(context);
        }
    }
}
