/*
 * Adds the live demo middleware to the OWIN pipeline when the resolved ILiveDemoMiddlewareProvider
 * builds one. When the builder returns null, as the default null provider does, the pipeline is
 * left unchanged. Null arguments throw ArgumentNullException.
 */
using System;
using System.Threading.Tasks;
using Owin;
using Pleasant.DependencyInjection;

namespace BelriZo.Web.LiveDemo
{
    public static class AppBuilderExtensions
    {
        public static void UseLiveDemoMiddleware( this IAppBuilder app, IResolver resolver )
        {
            if ( app == null )
            {
                throw new ArgumentNullException( nameof( app ) );
            }
            if ( resolver == null )
            {
                throw new ArgumentNullException( nameof( resolver ) );
            }

            Func<Microsoft.Owin.IOwinContext, Func<Task>, Task> middleware =
                resolver.GetInstance<ILiveDemoMiddlewareProvider>().Build();

            if ( middleware != null )
            {
                // UseHandlerMiddleware wraps the delegate, which receives the context and a
                // callback that runs the next component.
                app.Use<Microsoft.Owin.Extensions.UseHandlerMiddleware>( middleware );
            }
        }
    }
}
