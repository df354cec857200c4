/*
 * Builds an optional OWIN middleware delegate for the live demo, where null means none.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using Pleasant.DependencyInjection;

namespace BelriZo.Web.LiveDemo
{
    [Injectable( InjectableCardinality.None )]
    public interface ILiveDemoMiddlewareProvider
    {
        Func<IOwinContext, Func<Task>, Task> Build();
    }
}
