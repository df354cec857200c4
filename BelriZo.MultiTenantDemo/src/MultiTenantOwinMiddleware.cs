/*
 * OWIN middleware that, on each request, sets the ambient tenant host, then applies demo routing
 * before passing the request on. Requests that come in on the proxy domain take their host from
 * the tenant header that the proxy domain filter adds. Static asset paths skip all later checks.
 * Root demo hosts are redirected away. The create host is sent to a fresh random subdomain.
 * Blocked admin pages go to AccessDenied. Hosts whose demo engine reports expiry go to
 * DemoExpired. The host must be set first, because MultiTenantDemoEngine and the registries key on
 * it.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Owin;
using BelriZo.Business.Data;
using Pleasant.Context;
using Pleasant.Core;
using Pleasant.DependencyInjection;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantOwinMiddleware : OwinMiddleware
    {
        public MultiTenantOwinMiddleware(OwinMiddleware next)
            : base(next)
        {

        }

        public override Task Invoke(IOwinContext context)
        {
            var requestUri = HttpContext.Current.Request.Url;
            // Without a request URI no tenant can be chosen, so the request passes through with no
            // ambient host set.
            if (requestUri == null) return Next.Invoke(context);
            string host = requestUri.Host;
            if (host == "proxy.net")
            {
                // This header is the one MultiTenantProxyDomainFilter stamps on requests that it
                // forwards to the server address.
                Service.Get<IAmbientContext>()["Host"] = HttpContext.Current.Request.Headers["X-MultiTenantHost"];
            }
            else
            {
                Service.Get<IAmbientContext>()["Host"] = host;
            }

            // simple, static, images, etc don't need to go through the licensing bit
            if (Regex.Match(context.Request.Uri.ToString(), "/Content|Scripts|Vfs|bundles/", RegexOptions.IgnoreCase).Success) return Next.Invoke(context);

            if (host == "passworddemo.example" || host == "www.passworddemo.example")
            {
                context.Response.Redirect("http://vendor.example/PasswordServer/LiveDemo.aspx");
                return Task.FromResult<object>(null);
            }
            if (host == "create.passworddemo.example")
            {
                string randomHost;
                // Draws PairingCodeLength-digit codes until one has no database file yet; for
                // example, a code of 12345678 gives host 12345678 followed by a dot and DemoHost.
                do
                {
                    int code = CoreRandom.GetInt32WithDigits(MultiTenantDemoEngine.PairingCodeLength);
                    randomHost = code + "." + MultiTenantDemoEngine.DemoHost;
                }
                while (System.IO.File.Exists(DatabaseEngineService.PathFromHost(randomHost)));
                context.Response.Redirect("https://" + randomHost);
                return Task.FromResult<object>(null);
            }
            // The License page is blocked only once the server is registered. The two other paths
            // are always blocked.
            if (context.Request.Uri.ToString().Contains("/Users/Directories")
                || context.Request.Uri.ToString().Contains("/EmailSettings") ||
                (PasswordServerActivation.IsRegistered && context.Request.Uri.ToString().Contains("/License")))
            {
                context.Response.Redirect(context.Request.Scheme + "://" + context.Request.Host + "/Demo/AccessDenied");
                return Task.FromResult<object>(null);
            }
            var engine = Service.Get<MultiTenantDemoEngine>();
            // Start runs on every request that gets this far, so it also registers the tenant's
            // engine. The DemoExpired and Startup paths are exempt so the expiry redirect does not
            // send the browser back into itself.
            if (!engine.Start() && !context.Request.Uri.ToString().Contains("DemoExpired")
                        && !context.Request.Uri.ToString().Contains("/Home/Startup"))
            {
                context.Response.Redirect(context.Request.Scheme + "://" + context.Request.Host + "/Demo/DemoExpired");
                return Task.FromResult<object>(null);
            }
            return Next.Invoke(context);
        }
    }
}
