using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Proxy.Certificates;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.DelayMode;
using BelriZo.Proxy.RequestFiltering;
using BelriZo.Proxy.Startup;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriZo.Proxy.Tests
{
    /// <summary>
    /// The program's container (with what the web site registers for the proxy) on a new seeded PostgreSQL database
    /// (MELVETEC_TEST_POSTGRESQL names a role that may create one), unregistered; an entry whose placeholders stand
    /// for the login of a site on loopback; the proxy server host started for HTTP on a free port, as the web site
    /// starts it.
    /// </summary>
    public class ProxyFixture : IDisposable
    {
        public static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        public const string RealPassword = "R3al-Secret";

        private readonly DatabaseEngine _engine;
        private readonly HttpListener _site = new HttpListener();
        private readonly IProxyServerHost _host;
        private readonly Uri _proxy;

        static ProxyFixture()
        {
            // As the site's bin folder gives them (its libraries; the proxies' worker programs are loaded only to
            // be started).
            foreach (var name in typeof(BelriZoBusinessLayer).Assembly.GetReferencedAssemblies().Where(n => !n.Name.StartsWith("System")))
            {
                System.Reflection.Assembly.Load(name);
            }
            typeof(BelriZo.ActivationRequestPlugin.ActivationRequestPlugin).Assembly.GetTypes();
            typeof(Pleasant.Activation.IsolatedStorage.IsolatedStorageActivationStore).Assembly.GetTypes();
            typeof(Pleasant.Activation.WebClient.WebActivationClient).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new ApplicationModuleLevel());
            PasswordServerActivation.Initialize(Service.Get<Pleasant.Activation.ActivationManager>());
        }

        public ProxyFixture()
        {
            var name = "belrizo_" + Guid.NewGuid().ToString("N");
            using (var admin = Database.Create("PostgreSQL", PostgreSQL + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
            _engine = BelriZoDatabase.Initialize(new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(PostgreSQL, "Database", name) + ";Pooling=false"));
            DatabaseInitializer.Initialize(PasswordServerActivation.EditAccessLevels, PasswordServerActivation.EditEmailTemplates,
                PasswordServerActivation.IsRegistered, PasswordServerActivation.IsResetEdition);

            LoginUrl = "http://127.0.0.1:" + FreePort() + "/login";
            _site.Prefixes.Add(LoginUrl.Replace("login", ""));
            _site.Start();
            new Thread(Serve) { IsBackground = true }.Start();

            using (var scope = new DataScope(RepoSource.New()))
            {
                AdminId = scope.Repository.Linq<IUser>().Single(u => u.UserName == "admin").Id;
                var rootId = scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null).Id;
                Service.Get<IBelriZoBusinessLayer>().CreateCredential(
                    new BelriZoDataContext(AdminId, "admin", "127.0.0.1", Guid.NewGuid().ToString(), AuditSessionType.Web),
                    new BelriZo.Business.Credential
                    {
                        Name = "Intranet", Username = "alice", Password = RealPassword, CredentialGroupId = rootId,
                        ProxyPlaceholderUsername = "ph-user", ProxyPlaceholderPassword = "ph-pass",
                        ProxyPostUrls = { new PostProxyUrl { Url = LoginUrl } }
                    });
            }

            _host = Service.Get<IProxyServerHost>();
            _host.Initialize();
            _host.ProxyServices.ProxyConfiguration.Port = FreePort();
            _proxy = new Uri("http://127.0.0.1:" + _host.ProxyServices.ProxyConfiguration.Port);
            _host.Start(ProxyType.Web);
        }

        public string LoginUrl { get; }

        public int ProxyPort => _proxy.Port;

        public Guid AdminId { get; }

        /// <summary>The method and body of the last request the site received.</summary>
        public string SiteSaw { get; private set; }

        /// <summary>A request through the proxy, with the proxy's auth cookie when a token is given.</summary>
        public HttpWebResponse Send(string method, string url, string body, Guid? token = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = new Via(_proxy);
            request.Method = method;
            request.AllowAutoRedirect = false;
            request.KeepAlive = false;
            if (token != null) request.Headers["Cookie"] = ProxyUtils.PPASS_AUTH_COOKIE_NAME + "=" + token;
            if (body != null)
            {
                request.ContentType = "application/x-www-form-urlencoded";
                var bytes = Encoding.UTF8.GetBytes(body);
                using (var stream = request.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
            }
            return (HttpWebResponse)request.GetResponse();
        }

        /// <summary>The placeholder login sent without the cookie; the token of the proxy's answer.</summary>
        public Guid PostPlaceholderLogin(out HttpWebResponse response)
        {
            response = Send("POST", LoginUrl, "user=ph-user&pass=ph-pass");
            return Guid.Parse(response.Headers["Set-Cookie"].Split('=', ';')[1]);
        }

        /// <summary>
        /// The placeholder login signed in at the portal as the administrator (as the portal's Auth does); the token,
        /// with the trial's count of uses started again.
        /// </summary>
        public Guid SignInAtPortal()
        {
            new DelayTimer().Reset();
            var token = PostPlaceholderLogin(out var response);
            response.Close();
            Service.Get<IProxyDataLayer>().UpdateCurrentUser(token, AdminId);
            return token;
        }

        /// <summary>The placeholder login as a browser makes it: to the portal and back with the token; the site's page.</summary>
        public string LogInThroughPortal()
        {
            var token = SignInAtPortal();
            return Read(Send("GET", LoginUrl + "?" + ProxyUtils.PPASS_AUTH_TOKEN_NAME + "=true", null, token));
        }

        public static string Read(HttpWebResponse response)
        {
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream())) return reader.ReadToEnd();
        }

        private void Serve()
        {
            while (_site.IsListening)
            {
                var context = _site.GetContext();
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                SiteSaw = context.Request.HttpMethod + " " + body;
                var form = HttpUtility.ParseQueryString(body);
                var page = Encoding.UTF8.GetBytes("<p>Signed in as " + form["user"] + ", password " + form["pass"] + "</p>");
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            }
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _host.Stop(ProxyType.Web);
            _site.Stop();
            _engine.Dispose();
        }

        /// <summary>The proxy for every address, loopback too.</summary>
        private class Via : IWebProxy
        {
            private readonly Uri _uri;
            public Via(Uri uri) { _uri = uri; }
            public Uri GetProxy(Uri destination) => _uri;
            public bool IsBypassed(Uri host) => false;
            public ICredentials Credentials { get; set; }
        }
    }

    /// <summary>
    /// What the web site registers for the proxy in the program (027's ApplicationModule): its port, the SSH proxy's
    /// host, and the proxy host's services.
    /// </summary>
    public class SiteModule : ITypeMappingModule
    {
        private class SitePort : BelriZo.Configuration.IPrimaryPortProvider
        {
            public int Port => 10001;
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<BelriZo.Configuration.IPrimaryPortProvider, SitePort>();
            typeMappings.Register<Ssh.Startup.IProxySshServerHost, Ssh.Startup.ProxySshServerHost>();
            typeMappings.Register<IProxyConfiguration>(x => x.GetInstance<IProxyServerHost>().ProxyServices.ProxyConfiguration);
            typeMappings.Register<IDelayTimer>(x => x.GetInstance<IProxyServerHost>().ProxyServices.DelayTimer);
            typeMappings.Register<IProxyDomainProvider>(x => x.GetInstance<IProxyServerHost>().ProxyServices.ProxyDomainProvider);
            typeMappings.Register<IRootCertificateStore>(x => x.GetInstance<IProxyServerHost>().ProxyServices.RootCertificateStore);
            typeMappings.Register<ICacheManager>(x => x.GetInstance<IProxyServerHost>().ProxyServices.CacheManager);
            typeMappings.Register<IBeforeRequestHandler>(x => x.GetInstance<IProxyServerHost>().ProxyServices.BeforeRequestHandler);
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();
    }
}
