// Stand-in for Microsoft.Owin.Host.SystemWeb (not served here): an HttpModule, registered when the application
// starts, that runs the middleware of the start-up class for each request. The start-up is a public class named
// Startup with a method Configuration(IAppBuilder). The middleware runs when System.Web authenticates the request;
// a middleware that calls the rest of the pipeline gets it back done when the request ends, so that the handler
// (MVC, Web API) runs in between. The middleware's response headers go out just before System.Web sends its own.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Compilation;
using Microsoft.Owin.Builder;
using Microsoft.Owin.Security.DataProtection;
using Owin;

[assembly: PreApplicationStartMethod(typeof(Microsoft.Owin.Host.SystemWeb.OwinHttpModule), "Register")]

namespace Microsoft.Owin.Host.SystemWeb
{
    public class OwinHttpModule : IHttpModule
    {
        internal const string ContextKey = "Microsoft.Owin.Host.SystemWeb.OwinContext";
        private static readonly Lazy<OwinMiddleware> Pipeline = new Lazy<OwinMiddleware>(Build);

        public static void Register()
        {
            HttpApplication.RegisterModule(typeof(OwinHttpModule));
        }

        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) => Begin(application);
            application.EndRequest += (sender, e) => End(application.Context);
            application.PreSendRequestHeaders += (sender, e) => SendHeaders(application.Context);
        }

        public void Dispose()
        {
        }

        private static OwinMiddleware Build()
        {
            var app = new AppBuilder();
            app.SetDataProtectionProvider(new DpapiDataProtectionProvider(HttpRuntime.AppDomainAppVirtualPath));
            var configuration = BuildManager.GetReferencedAssemblies().Cast<Assembly>()
                .SelectMany(x => { try { return x.GetExportedTypes(); } catch (Exception) { return new Type[0]; } })
                .Where(x => x.Name == "Startup")
                .Select(x => x.GetMethod("Configuration", new[] { typeof(IAppBuilder) }))
                .FirstOrDefault(x => x != null);
            configuration?.Invoke(configuration.IsStatic ? null : Activator.CreateInstance(configuration.DeclaringType), new object[] { app });
            return app.Build(new Exit());
        }

        private static void Begin(HttpApplication application)
        {
            var context = new SystemWebContext(application.Context);
            application.Context.Items[ContextKey] = context;
            // Mono keeps HttpContext.Current out of the execution context: without flow, a middleware's code after
            // the rest of the pipeline resumes in End, on the request's thread, where HttpContext.Current is set.
            using (ExecutionContext.SuppressFlow())
                context.Pipeline = Pipeline.Value.Invoke(context);
            Task.WhenAny(context.Pipeline, context.Entered.Task).GetAwaiter().GetResult();
            if (!context.Entered.Task.IsCompleted)
            {
                // The middleware answered the request itself.
                context.Pipeline.GetAwaiter().GetResult();
                SendHeaders(application.Context);
                application.CompleteRequest();
            }
        }

        private static void End(HttpContext http)
        {
            var context = http.Items[ContextKey] as SystemWebContext;
            if (context == null)
                return;
            if (context.Entered.Task.IsCompleted)
            {
                context.Exit.TrySetResult(null);
                context.Pipeline.GetAwaiter().GetResult();
            }
            SendHeaders(http);
        }

        private static void SendHeaders(HttpContext http)
        {
            var context = http.Items[ContextKey] as SystemWebContext;
            if (context == null || context.HeadersSent)
                return;
            context.HeadersSent = true;
            var response = context.Response;
            if (context.Entered.Task.IsCompleted)
                response.StatusCode = http.Response.StatusCode;
            response.SendingHeaders();

            http.Response.StatusCode = response.StatusCode;
            foreach (var header in response.Headers)
            {
                foreach (var value in header.Value)
                {
                    if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        http.Response.ContentType = value;
                    else if (header.Key.Equals("Location", StringComparison.OrdinalIgnoreCase))
                        http.Response.RedirectLocation = value;
                    else
                        http.Response.AppendHeader(header.Key, value);
                }
            }
        }

        /// <summary>Where the pipeline passes the request on to System.Web.</summary>
        private class Exit : OwinMiddleware
        {
            public Exit()
                : base(null)
            {
            }

            public override Task Invoke(IOwinContext context)
            {
                var hostContext = (SystemWebContext)context;
                hostContext.Entered.TrySetResult(null);
                return hostContext.Exit.Task;
            }
        }

        private class SystemWebContext : OwinContext
        {
            public SystemWebContext(HttpContext http)
                : base(new SystemWebRequest(http), new OwinResponse { Body = http.Response.OutputStream })
            {
            }

            public Task Pipeline { get; set; }

            public TaskCompletionSource<object> Entered { get; } = new TaskCompletionSource<object>();

            public TaskCompletionSource<object> Exit { get; } = new TaskCompletionSource<object>();

            public bool HeadersSent { get; set; }
        }

        /// <summary>The request as System.Web has it; the principal is HttpContext.User and, as System.Web sets it, the thread's.</summary>
        private class SystemWebRequest : OwinRequest
        {
            private readonly HttpContext _http;

            public SystemWebRequest(HttpContext http)
            {
                _http = http;
                var request = http.Request;
                Method = request.HttpMethod;
                Scheme = request.Url.Scheme;
                Host = request.Url.Authority;
                PathBase = request.ApplicationPath == "/" ? "" : request.ApplicationPath;
                Path = request.AppRelativeCurrentExecutionFilePath.Substring(1) + request.PathInfo;
                QueryString = request.Url.Query.TrimStart('?');
                RemoteIpAddress = request.UserHostAddress;
                Body = request.InputStream;
                foreach (string name in request.Headers)
                    Headers.Add(name, request.Headers.GetValues(name));
                foreach (string name in request.Cookies)
                    Cookies[name] = request.Cookies[name].Value;
            }

            public override System.Security.Principal.IPrincipal User
            {
                get { return _http.User; }
                set { _http.User = value; Thread.CurrentPrincipal = value; }
            }
        }
    }
}
