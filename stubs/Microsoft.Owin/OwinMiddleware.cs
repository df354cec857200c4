// Stand-in for Microsoft.Owin (not served here): middleware, the builder that chains it, and Use<T>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Owin;
using Owin;

namespace Microsoft.Owin
{
    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next)
        {
            Next = next;
        }

        protected OwinMiddleware Next { get; set; }

        public abstract Task Invoke(IOwinContext context);
    }
}

namespace Microsoft.Owin.Extensions
{
    /// <summary>Runs a handler that is given the context and a call to the rest of the pipeline.</summary>
    public class UseHandlerMiddleware : OwinMiddleware
    {
        private readonly Func<IOwinContext, Func<Task>, Task> _handler;

        public UseHandlerMiddleware(OwinMiddleware next, Func<IOwinContext, Func<Task>, Task> handler)
            : base(next)
        {
            _handler = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        public override Task Invoke(IOwinContext context)
        {
            return _handler(context, () => Next.Invoke(context));
        }
    }
}

namespace Microsoft.Owin.Builder
{
    /// <summary>Collects the middleware types of the start-up; the host builds the chain once.</summary>
    public class AppBuilder : IAppBuilder
    {
        private readonly List<Tuple<Type, object[]>> _middleware = new List<Tuple<Type, object[]>>();

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public IAppBuilder Use(object middleware, params object[] args)
        {
            var type = middleware as Type;
            if (type == null || !typeof(OwinMiddleware).IsAssignableFrom(type))
                throw new ArgumentException("Only OwinMiddleware types can be used.", nameof(middleware));
            _middleware.Add(Tuple.Create(type, args ?? new object[0]));
            return this;
        }

        /// <summary>Chains the middleware in the order added, ending with <paramref name="last"/>.</summary>
        public OwinMiddleware Build(OwinMiddleware last)
        {
            var next = last;
            for (var i = _middleware.Count - 1; i >= 0; i--)
                next = (OwinMiddleware)Activator.CreateInstance(_middleware[i].Item1, new object[] { next }.Concat(_middleware[i].Item2).ToArray());
            return next;
        }
    }
}

namespace Owin
{
    public static class AppBuilderUseExtensions
    {
        public static IAppBuilder Use<T>(this IAppBuilder app, params object[] args)
        {
            return app.Use(typeof(T), args);
        }
    }
}
