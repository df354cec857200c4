using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using BelriZo.WindowsService;
using BeltaTor.Model;
using BeltaTor.Owin;
using MelveTec;
using Microsoft.Owin.Security.DataProtection;
using MimeKit;
using Owin;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Net.Mail;
using Pleasant.Templating;
using Pleasant.Web.Mvc.Config;
using SelviTia.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the test site adds, in the place of the web site that hosts the identity pages: its database, its start-up
// (the Autofac request scopes and the identity cookies), its data protector, and registration allowed.
namespace BeltaTor.Mvc.Tests
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            app.UsePleasantAutofac();
            app.UseIdentityAuthentication(new IdentityAuthenticationOptions());
        }
    }

    public class TestSiteModule : ITypeMappingModule, IPrimaryAssemblyProvider
    {
        public Assembly PrimaryAssembly => GetType().Assembly;

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IMelveTecMvcConfigFactory>(x => new SimpleMelveTecMvcConfig(
                c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, ConfigurationManager.AppSettings["testDatabase"])
                    .WithModelAndStructure(new IdentityStructure()).AsDefaultEngine()));
            typeMappings.Register<IIdentityMvcConfigurationSource>(x => new DefaultIdentityMvcConfigurationSource(allowRegistration: true));
            typeMappings.RegisterProcessor<EmailTemplateProcessor>();
            typeMappings.Register<IDataProtector>(x => new DpapiDataProtectionProvider("BeltaTor.Mvc.Tests").Create("BeltaTor"));
            typeMappings.Register<IPrimaryMailSender, FolderMailSender>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }

    /// <summary>The site's mail, each message a file in the folder beside the site (TestSiteHost.Mail).</summary>
    public class FolderMailSender : IPrimaryMailSender
    {
        public void Send(MimeMessage message) =>
            message.WriteTo(Path.Combine(Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "mail")).FullName, Guid.NewGuid() + ".eml"));

        public Task SendAsync(MimeMessage message) => Task.Run(() => Send(message));
    }

    public class IdentityStructure : ModelDatabaseStructure
    {
        public override long Version => 1;
        public override long MinCompatibleVersion => 1;
        public override ModelInformation GetModelInformation() => IdentityModelHelper.GetModelInfo();
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<TestSiteHost>
    {
    }

    /// <summary>
    /// A site folder with this assembly and the parts in its bin, started as the site starts, served by the
    /// program's embedded web server over HTTPS (its own certificate trusted here); its database is a new SQLite file.
    /// </summary>
    public sealed class TestSiteHost : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "identitymvc-" + Guid.NewGuid().ToString("N"));
        private readonly AppDomain _domain;
        private readonly dynamic _host;

        public TestSiteHost()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var site = Directory.CreateDirectory(Path.Combine(_root, "site", "bin")).Parent.FullName;
            foreach (var file in Directory.GetFiles(bin, "*.dll").Concat(Directory.GetFiles(bin, "*.dll.config")))
                File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)));
            var runtime = XDocument.Load(Path.Combine(bin, typeof(TestSiteHost).Assembly.GetName().Name + ".dll.config")).Root.Element("runtime");
            new XDocument(new XElement("configuration",
                XElement.Parse("<configSections><sectionGroup name='system.web.webPages.razor' type='System.Web.WebPages.Razor.Configuration.RazorWebSectionGroup, System.Web.WebPages.Razor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'>" +
                    "<section name='host' type='System.Web.WebPages.Razor.Configuration.HostSection, System.Web.WebPages.Razor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'/>" +
                    "<section name='pages' type='System.Web.WebPages.Razor.Configuration.RazorPagesSection, System.Web.WebPages.Razor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'/></sectionGroup></configSections>"),
                XElement.Parse("<system.web.webPages.razor><host factoryType='System.Web.Mvc.MvcWebRazorHostFactory, System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'/>" +
                    "<pages pageBaseType='System.Web.Mvc.WebViewPage'><namespaces><add namespace='System.Web.Mvc'/><add namespace='System.Web.Mvc.Html'/></namespaces></pages></system.web.webPages.razor>"),
                new XElement("appSettings",
                    new XElement("add", new XAttribute("key", "webpages:Version"), new XAttribute("value", "3.0.0.0")),
                    new XElement("add", new XAttribute("key", "testDatabase"), new XAttribute("value", "Data Source=" + Path.Combine(_root, "site.db")))),
                XElement.Parse("<system.web><authentication mode='None'/><customErrors mode='Off'/>" +
                    "<compilation debug='true'><assemblies><add assembly='System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'/></assemblies></compilation></system.web>"),
                runtime)).Save(Path.Combine(site, "Web.config"));

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "https://127.0.0.1:" + port + "/";
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                certificate.Subject == "CN=" + CertificateHandler.DefaultCertificateName;
            var config = Path.Combine(_root, "host.config");
            File.WriteAllText(config, "<configuration><appSettings><add key='address' value='127.0.0.1'/><add key='port' value='" + port + "'/>" +
                "<add key='siteFolder' value='" + site + "'/></appSettings></configuration>");
            _domain = AppDomain.CreateDomain("web server", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = config });
            _host = _domain.CreateInstanceAndUnwrap("Pleasant.WilcoWebServer", "Pleasant.WilcoWebServer.Service.Host");
            _host.Start();
        }

        public string Url { get; }

        public string Mail => Directory.CreateDirectory(Path.Combine(_root, "mail")).FullName;

        public void Dispose()
        {
            _host.Stop();
            AppDomain.Unload(_domain);
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }
    }

    /// <summary>A browser: its cookies, the last page's anti-forgery token, and the redirects it follows.</summary>
    public class Browser
    {
        private readonly TestSiteHost _site;
        private readonly CookieContainer _cookies = new CookieContainer();

        public Browser(TestSiteHost site)
        {
            _site = site;
        }

        public string UserName { get; set; }

        public HttpStatusCode Status { get; private set; }

        public string Page { get; private set; }

        public string Location { get; private set; }

        public string Get(string path) => Send(path, null);

        /// <summary>Posts the form fields with the anti-forgery token of the last page.</summary>
        public string Post(string path, params string[] fields)
        {
            var token = Regex.Match(Page ?? "", "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value;
            var form = fields.Concat(new[] { "__RequestVerificationToken", token });
            return Send(path, string.Join("&", Enumerable.Range(0, form.Count() / 2).Select(i => form.ElementAt(2 * i) + "=" + Uri.EscapeDataString(form.ElementAt(2 * i + 1)))));
        }

        public string Cookie(string name) => _cookies.GetCookies(new Uri(_site.Url))[name]?.Value;

        private string Send(string path, string form)
        {
            var request = (HttpWebRequest)WebRequest.Create(_site.Url + path.TrimStart('/'));
            request.CookieContainer = _cookies;
            request.Timeout = 120000;
            request.AllowAutoRedirect = false;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write(form);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                Status = response.StatusCode;
                Location = response.Headers["Location"];
                Page = reader.ReadToEnd();
            }
            return Page;
        }
    }
}
