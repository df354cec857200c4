/*
 * Default provider that WebModule maps; it returns null, so no live demo middleware is added.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace BelriZo.Web.LiveDemo
{
    public class NullLiveDemoMiddlewareProvider : ILiveDemoMiddlewareProvider
    {
        public Func<IOwinContext, Func<Task>, Task> Build()
        {
            return null;
        }
    }
}
