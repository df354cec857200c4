using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using Autofac.Integration.Owin;
using BeltaTor.Model;
using MelveTec;
using Microsoft.Owin;
using Microsoft.Owin.Builder;
using Microsoft.Owin.Extensions;
using Microsoft.Owin.Security.DataProtection;
using Owin;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using SelviTia.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeltaTor.Owin.Tests
{
    /// <summary>
    /// The identity model at version 1. Each run starts from a new database file, so no upgrade
    /// from an older structure happens here.
    /// </summary>
    public class IdentityStructure : ModelDatabaseStructure
    {
        public override long Version => 1;
        public override long MinCompatibleVersion => 1;
        public override ModelInformation GetModelInformation() => IdentityModelHelper.GetModelInfo();
    }

    /// <summary>
    /// The site's identity as the program joins it: the modules' container, an identity model
    /// database (SQLite), and the OWIN pipeline of the start-up with the request's resolver set as
    /// the site's Autofac middleware sets it. The last middleware stands for the site's pages: it
    /// signs in on POST /Account/SignIn, answers GET /api as Web API's host authentication filter
    /// does (the "ApplicationBasicOAuth" identity, else a 401 for that type), and otherwise tells
    /// the request's user.
    /// </summary>
    public static class Site
    {
        /// <summary>
        /// Built once for the test process. Every test shares this pipeline and database, which is
        /// why the assembly turns off test parallelization.
        /// </summary>
        private static readonly OwinMiddleware Pipeline;

        static Site()
        {
            var container = PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
            // A new file under the temp folder on each run, so users left by earlier runs never
            // collide with this run's users.
            var database = Path.Combine(Path.GetTempPath(), "beltator-" + Guid.NewGuid().ToString("N") + ".db");
            var engine = new DatabaseEngine(c => c.ConnectTo(new ConnectionInfo("SQLite", DatabaseSQLite.BuildConnectionString(database)))
                .WithModelAndStructure(new IdentityStructure()).AsDefaultEngine());
            engine.Initialize();
            IdentityModel.InitializeDefaultOptions();

            var app = new AppBuilder();
            // Set before the identity middlewares are added, so that the cookie and token
            // protection they set up finds this provider.
            app.SetDataProtectionProvider(new DpapiDataProtectionProvider("BeltaTor.Owin.Tests"));
            app.UseAutofacMiddleware(container);
            // Must follow UseAutofacMiddleware, because it reads the lifetime scope opened there.
            // Pages resolves ISignInManager through the resolver set here.
            app.Use<UseHandlerMiddleware>(new Func<IOwinContext, Func<Task>, Task>((context, next) =>
            {
                context.SetDependencyResolver(context.GetAutofacLifetimeScope().Resolve<IResolver>());
                return next();
            }));
            app.UseIdentityAuthentication(new IdentityAuthenticationOptions());
            app.UseIdentityBasicOAuth(new IdentityBasicOAuthOptions());
            // Pages is the end of the pipeline and never calls a next middleware.
            Pipeline = app.Build(new Pages());
        }

        /// <summary>A local user made through the user manager, with a policy of its own when one is given.</summary>
        public static IUser CreateUser(string password, Action<IUserPolicy> policy = null, string userName = null)
        {
            using (var scope = new TransactionDataScope(RepoSource.New<IUser>()))
            {
                var user = scope.Repository.New<IUser>();
                // The random 8-character suffix lets tests share one database without name
                // clashes. Only the taken-name test passes its own name.
                user.UserName = userName ?? "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
                if (policy != null)
                {
                    var userPolicy = scope.Repository.New<IUserPolicy>();
                    userPolicy.Name = user.UserName;
                    policy(userPolicy);
                    // The policy is saved before it becomes the user's DirectPolicy.
                    scope.Repository.Save(userPolicy);
                    user.DirectPolicy = userPolicy;
                }
                // The user manager applies the password and the user validation. A taken name
                // throws IdentityValidationException here, before FlushAndComplete.
                Service.Get<IUserManager>().Create(user, password);
                scope.FlushAndComplete();
                return user;
            }
        }

        public static Response SignIn(string userName, string password, IDictionary<string, string> cookies = null)
        {
            return Send("POST", "/Account/SignIn", Form("username", userName, "password", password), cookies);
        }

        /// <summary>A token request; with a two-factor provider and token when both are given.</summary>
        public static Response RequestToken(string userName, string password, string provider = null, string token = null)
        {
            // Send drops headers whose value is null, so without a provider and a token neither
            // two-factor header is sent.
            var headers = new Dictionary<string, string> { { IdentityBasicOAuthOptions.TwoFactorProviderHeader, provider }, { IdentityBasicOAuthOptions.TwoFactorHeader, token } };
            return Send("POST", "/OAuth2/Token", Form("grant_type", "password", "username", userName, "password", password), headers: headers);
        }

        public static Response Send(string method, string path, string body = null, IDictionary<string, string> cookies = null, string authorization = null, IDictionary<string, string> headers = null)
        {
            // An empty body is sent as an empty stream, never null, because Pages reads the body
            // on sign-in.
            var request = new OwinRequest { Method = method, Path = path, Host = "localhost", Body = new MemoryStream(Encoding.UTF8.GetBytes(body ?? "")) };
            foreach (var cookie in cookies ?? new Dictionary<string, string>())
                request.Cookies[cookie.Key] = cookie.Value;
            if (authorization != null)
                request.Headers["Authorization"] = authorization;
            foreach (var header in (headers ?? new Dictionary<string, string>()).Where(x => x.Value != null))
                request.Headers[header.Key] = header.Value;
            var context = new OwinContext(request, new OwinResponse { Body = new MemoryStream() });
            Pipeline.Invoke(context).GetAwaiter().GetResult();
            // Runs the on-sending-headers callbacks that a host would run before the first write.
            // The authentication middlewares write their Set-Cookie headers in them, so without
            // this call Cookies would stay empty.
            context.Response.SendingHeaders();
            return new Response(context.Response);
        }

        private static string Form(params string[] pairs)
        {
            // Takes names and values in turn and escapes only the values. For example, Form("a",
            // "1", "b", "x y") gives "a=1&b=x%20y".
            return string.Join("&", Enumerable.Range(0, pairs.Length / 2).Select(i => pairs[2 * i] + "=" + Uri.EscapeDataString(pairs[2 * i + 1])));
        }

        private class Pages : OwinMiddleware
        {
            public Pages()
                : base(null)
            {
            }

            public override Task Invoke(IOwinContext context)
            {
                string text;
                if (context.Request.Path == "/Account/SignIn")
                {
                    // The values are unescaped after splitting, so a '=' or '&' inside a value,
                    // which Form escaped, cannot break the split.
                    var form = new StreamReader(context.Request.Body).ReadToEnd().Split('&').Select(x => x.Split('='))
                        .ToDictionary(x => x[0], x => Uri.UnescapeDataString(x[1]));
                    // The sign-in status is written out as text, for example "Success",
                    // "LockedOut" or "RequiresTwoFactor".
                    text = context.GetDependencyResolver().GetInstance<ISignInManager>().SignInPassword(form["username"], form["password"], false);
                }
                else if (context.Request.Path == "/api")
                {
                    // Only the OAuth type is authenticated here, so an application cookie does not
                    // authorize an API call.
                    var result = context.Authentication.AuthenticateAsync(DefaultAuthenticationTypes.OAuth).Result;
                    text = result?.Identity.Name;
                    if (text == null)
                    {
                        context.Authentication.Challenge(DefaultAuthenticationTypes.OAuth);
                        context.Response.StatusCode = 401;
                    }
                }
                else
                {
                    var user = context.Authentication.User;
                    // The default page answers with the user's name, or with an empty body when
                    // there is no authenticated user.
                    text = user != null && user.Identity.IsAuthenticated ? user.Identity.Name : null;
                }
                var bytes = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.Body.Write(bytes, 0, bytes.Length);
                return Task.FromResult(0);
            }
        }
    }

    public class Response
    {
        public Response(OwinResponse response)
        {
            StatusCode = response.StatusCode;
            Body = Encoding.UTF8.GetString(((MemoryStream)response.Body).ToArray());
            Headers = response.Headers;
            string[] setCookies;
            // For example, "name=v==; path=/" becomes name → "v==". The split stops at the first
            // '=' so that base64 padding stays in the value.
            Cookies = (response.Headers.TryGetValue("Set-Cookie", out setCookies) ? setCookies : new string[0])
                .Select(x => x.Split(';')[0].Split(new[] { '=' }, 2))
                .ToDictionary(x => x[0], x => x[1]);
        }

        public int StatusCode { get; }

        public string Body { get; }

        public HeaderDictionary Headers { get; }

        /// <summary>The cookies the response sets, by name; an empty value removes one.</summary>
        public IDictionary<string, string> Cookies { get; }
    }
}
