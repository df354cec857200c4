using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Web;
using System.Xml.Linq;
using BelriZo.WindowsService;
using MelveTec;
using SelviTia.Support;

// Shared by the web parts' tests (linked into each test project): a test site served by the program's embedded web server.
namespace Pleasant.Tests.Web
{
    /// <summary>
    /// A site folder with the test assembly and what it references in its bin, started by Pleasant.Autofac.Mvc as the
    /// site starts, served by the program's embedded web server over HTTPS (its own certificate trusted here); Razor
    /// views compile as the site's config sets them up, and appSetting testDatabase names a new SQLite file.
    /// </summary>
    public sealed class SiteHost : IDisposable
    {
        /// <summary>
        /// A folder for each instance, holding the site, its database and host.config; Dispose
        /// deletes it.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "mvc-" + Guid.NewGuid().ToString("N"));
        private readonly AppDomain _domain;
        private readonly dynamic _host;
        private readonly CookieContainer _cookies = new CookieContainer();

        public SiteHost()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var name = typeof(SiteHost).Assembly.GetName().Name;
            // Creates site/bin; Parent is the site folder.
            var site = Directory.CreateDirectory(Path.Combine(_root, "site", "bin")).Parent.FullName;
            // The site's bin gets the test assembly and everything it references.
            foreach (var file in Directory.GetFiles(bin, "*.dll"))
                File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)));
            // The test assembly's runtime section, so the site binds assemblies as the tests do.
            var runtime = XDocument.Load(Path.Combine(bin, name + ".dll.config")).Root.Element("runtime");
            new XDocument(new XElement("configuration",
                XElement.Parse("<configSections><sectionGroup name='system.web.webPages.razor' type='System.Web.WebPages.Razor.Configuration.RazorWebSectionGroup, System.Web.WebPages.Razor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'>" +
                    "<section name='host' type='System.Web.WebPages.Razor.Configuration.HostSection, System.Web.WebPages.Razor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35' requirePermission='false'/>" +
                    "<section name='pages' type='System.Web.WebPages.Razor.Configuration.RazorPagesSection, System.Web.WebPages.Razor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35' requirePermission='false'/>" +
                    "</sectionGroup></configSections>"),
                new XElement("appSettings",
                    new XElement("add", new XAttribute("key", "webpages:Version"), new XAttribute("value", "3.0.0.0")),
                    new XElement("add", new XAttribute("key", "testDatabase"), new XAttribute("value", "Data Source=" + Path.Combine(_root, "site.db")))),
                XElement.Parse("<system.web.webPages.razor><host factoryType='System.Web.Mvc.MvcWebRazorHostFactory, System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'/>" +
                    "<pages pageBaseType='System.Web.Mvc.WebViewPage'><namespaces><add namespace='System.Web.Mvc'/><add namespace='System.Web.Mvc.Html'/></namespaces></pages></system.web.webPages.razor>"),
                XElement.Parse("<system.web><authentication mode='None'/><customErrors mode='Off'/>" +
                    "<compilation debug='true'><assemblies><add assembly='System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'/></assemblies></compilation>" +
                    "<httpModules><add name='TestSignIn' type='Pleasant.Tests.Web.TestSignInModule, " + name + "'/></httpModules></system.web>"),
                runtime)).Save(Path.Combine(site, "Web.config"));

            // Port 0 lets the system pick a free port, and the listener is stopped so the server
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "https://127.0.0.1:" + port + "/";
            // This applies to every HTTPS request from this AppDomain, and it accepts only the
            // server's own certificate subject.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                certificate.Subject == "CN=" + CertificateHandler.DefaultCertificateName;
            var config = Path.Combine(_root, "host.config");
            // address, port and siteFolder are the settings the embedded server reads.
            File.WriteAllText(config, "<configuration><appSettings><add key='address' value='127.0.0.1'/><add key='port' value='" + port + "'/>" +
                "<add key='siteFolder' value='" + site + "'/></appSettings></configuration>");
            // bin is the base and host.config is the config file, so the server sees those
            // settings; the domain can be unloaded in Dispose.
            _domain = AppDomain.CreateDomain("web server", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = config });
            // dynamic, because the type is loaded by name in the other domain and its calls bind
            // at run time.
            _host = _domain.CreateInstanceAndUnwrap("Pleasant.WilcoWebServer", "Pleasant.WilcoWebServer.Service.Host");
            _host.Start();
        }

        public string Url { get; }

        /// <summary>GET, or POST of the form; as the user named, with the permissions listed (comma separated).</summary>
        public HttpWebResponse Send(string path, string form = null, string user = null, string permissions = null, bool ajax = false)
        {
            var request = (HttpWebRequest)WebRequest.Create(Url + path);
            // Shared, so cookies such as the anti-forgery cookie carry over between calls.
            request.CookieContainer = _cookies;
            // Redirects come back as they are, so tests can check them.
            request.AllowAutoRedirect = false;
            // 180000 ms, which is 3 minutes.
            request.Timeout = 180000;
            if (ajax)
                request.Headers["X-Requested-With"] = "XMLHttpRequest";
            if (user != null)
            {
                request.Headers["X-Test-User"] = user;
                // A signed-in user with no permissions gets an empty header.
                request.Headers["X-Test-Permissions"] = permissions ?? "";
            }
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write(form);
            }
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                return (HttpWebResponse)e.Response;
            }
        }

        public string Body(string path, string form = null, string user = null, string permissions = null, bool ajax = false)
        {
            return Body(Send(path, form, user, permissions, ajax));
        }

        public static string Body(HttpWebResponse response)
        {
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        /// <summary>The value of the first input of the page with the name, as a form value (its anti-forgery token by default).</summary>
        public static string Value(string page, string name = "__RequestVerificationToken")
        {
            // The value attribute must follow the name within the input; if the name is missing,
            // start is -1 and IndexOf throws.
            var start = page.IndexOf("name=\"" + name + "\"", StringComparison.Ordinal);
            // 7 is the length of value=".
            var value = page.IndexOf("value=\"", start, StringComparison.Ordinal) + 7;
            // HTML-decoded from the page, then percent-encoded for a form body.
            return Uri.EscapeDataString(HttpUtility.HtmlDecode(page.Substring(value, page.IndexOf('"', value) - value)));
        }

        public void Dispose()
        {
            // The server is stopped before its domain is unloaded; files still locked are left in
            // place.
            _host.Stop();
            AppDomain.Unload(_domain);
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Signs in the user named in the X-Test-User header, with the permissions of X-Test-Permissions, as the site's
    /// identity cookie would (its name, identifier and provider claims).
    /// </summary>
    public class TestSignInModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) =>
            {
                var request = application.Context.Request;
                // Without the header the request goes on unauthenticated, since the site's
                // authentication mode is None.
                if (request.Headers["X-Test-User"] == null)
                    return;
                // One permission claim per comma-separated entry, with empty entries dropped:
                // "a,,b" gives a and b.
                var claims = (request.Headers["X-Test-Permissions"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => new Claim("http://schemas.priretia.com/ws/2014/12/identity/claims/permission", p))
                    .Concat(new[] { new Claim(ClaimTypes.Name, request.Headers["X-Test-User"]), new Claim(ClaimTypes.NameIdentifier, request.Headers["X-Test-User"]),
                        new Claim("http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider", "Test") });
                // A non-empty authentication type makes the identity count as authenticated.
                application.Context.User = new ClaimsPrincipal(new ClaimsIdentity(claims, "Test"));
            };
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The database of the test site: the models given, in one structure.</summary>
    public class SiteStructure : ModelDatabaseStructure
    {
        private readonly ModelInformation[] _models;

        public SiteStructure(params ModelInformation[] models)
        {
            _models = models;
        }

        public override long Version => 1;
        public override long MinCompatibleVersion => 1;

        public override ModelInformation GetModelInformation()
        {
            // Joins the types, audit types, type maps and relations of every model given.
            return new ModelInformation(_models.SelectMany(m => m.Types).ToArray(), _models.SelectMany(m => m.AuditTypes).ToArray(),
                _models.SelectMany(m => m.TypeMap), _models.SelectMany(m => m.Relations));
        }
    }
}
