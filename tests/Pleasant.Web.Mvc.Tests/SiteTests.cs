using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using BelriZo.WindowsService;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Pleasant.Web.Mvc.Tests
{
    /// <summary>
    /// A site folder with the framework and this assembly in its bin, started by Pleasant.Autofac.Mvc as the site
    /// starts, served by the program's embedded web server over HTTPS (its own certificate trusted here); its database is a
    /// new SQLite file.
    /// </summary>
    public sealed class TestSiteHost : IDisposable
    {
        /// <summary>
        /// A new folder for each fixture, deleted in Dispose.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "mvc-" + Guid.NewGuid().ToString("N"));
        private readonly AppDomain _domain;
        private readonly dynamic _host;

        public TestSiteHost()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            // The parent of "site/bin" is the site folder. Web.config goes there, and the
            // assemblies go in its bin.
            var site = Directory.CreateDirectory(Path.Combine(_root, "site", "bin")).Parent.FullName;
            // The copied assemblies are the framework and this test assembly, which holds
            // TestSignInModule and the test controllers.
            foreach (var file in Directory.GetFiles(bin, "*.dll"))
                File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)));
            // The tests' own runtime section is reused, so the site binds assemblies the same way
            // as the tests.
            var runtime = XDocument.Load(Path.Combine(bin, "Pleasant.Web.Mvc.Tests.dll.config")).Root.Element("runtime");
            new XDocument(new XElement("configuration",
                new XElement("appSettings",
                    new XElement("add", new XAttribute("key", "webpages:Version"), new XAttribute("value", "3.0.0.0")),
                    new XElement("add", new XAttribute("key", "testDatabase"), new XAttribute("value", "Data Source=" + Path.Combine(_root, "site.db")))),
                XElement.Parse("<system.web><authentication mode='None'/><customErrors mode='Off'/>" +
                    "<compilation debug='true'><assemblies><add assembly='System.Web.Mvc, Version=5.2.6.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35'/></assemblies></compilation>" +
                    "<httpModules><add name='TestSignIn' type='Pleasant.Web.Mvc.Tests.TestSignInModule, Pleasant.Web.Mvc.Tests'/></httpModules></system.web>"),
                runtime)).Save(Path.Combine(site, "Web.config"));

            // Port 0 lets the system pick a free port. The listener is stopped so that the web
            // server can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "https://127.0.0.1:" + port + "/";
            // The callback is process-wide. It accepts only the server's own default certificate.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                certificate.Subject == "CN=" + CertificateHandler.DefaultCertificateName;
            var config = Path.Combine(_root, "host.config");
            File.WriteAllText(config, "<configuration><appSettings><add key='address' value='127.0.0.1'/><add key='port' value='" + port + "'/>" +
                "<add key='siteFolder' value='" + site + "'/></appSettings></configuration>");
            // The server gets its own domain so that its configuration file is host.config, which
            // holds the address, port and site folder.
            _domain = AppDomain.CreateDomain("web server", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = config });
            // dynamic, because the host type is created by name and not referenced at compile
            // time.
            _host = _domain.CreateInstanceAndUnwrap("Pleasant.WilcoWebServer", "Pleasant.WilcoWebServer.Service.Host");
            _host.Start();
        }

        public string Url { get; }

        public void Dispose()
        {
            // The server is stopped before its domain is unloaded. Files that are still locked may
            // make the delete fail, and that failure is ignored.
            _host.Stop();
            AppDomain.Unload(_domain);
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }
    }

    public class SiteTests : IClassFixture<TestSiteHost>
    {
        private readonly TestSiteHost _site;
        /// <summary>
        /// Keeps cookies across the requests of one test, such as the redirect in the alert test.
        /// xUnit makes a new instance for each test, so tests do not share cookies.
        /// </summary>
        private readonly CookieContainer _cookies = new CookieContainer();

        public SiteTests(TestSiteHost site)
        {
            _site = site;
        }

        private HttpWebResponse Send(string path, string form = null, string user = null, string permissions = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(_site.Url + path);
            request.CookieContainer = _cookies;
            request.Timeout = 120000;
            if (user != null)
            {
                request.Headers["X-Test-User"] = user;
                // Read by TestSignInModule. An empty permission list signs the user in with no
                // permissions.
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

        private static string Body(HttpWebResponse response)
        {
            // Disposing the response frees the connection for the next request.
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        [Fact]
        public void The_version_controller_of_the_framework_answers_through_its_route()
        {
            var response = Send("Version");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.StartsWith("Build Number: ", Body(response));
        }

        [Fact]
        public void An_embedded_resource_is_served_whatever_the_letter_case_of_its_path()
        {
            var response = Send("Erc/content/Site.css");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.StartsWith("text/css", response.ContentType);
            Assert.Equal("body { color: black; }\n", Body(response));
        }

        [Fact]
        public void Permission_attribute_asks_to_sign_in_refuses_a_user_without_the_permission_and_passes_one_with_it()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, Send("test/secret").StatusCode);
            // Without a user the answer is 401. A user whose permission differs from the one the
            // controller needs gets 403.
            Assert.Equal(HttpStatusCode.Forbidden, Send("test/secret", user: "ann", permissions: "0D1A5E77-0000-4000-8000-000000000000").StatusCode);

            var response = Send("test/secret", user: "bob", permissions: "5B3F0D62-8C1E-4A5B-9E47-2F6D1C3A9B80");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("secret", Body(response));
        }

        [Fact]
        public void An_action_without_a_permission_attribute_is_open_to_signed_in_users_only()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, Send("test/open").StatusCode);
            Assert.Equal("open", Body(Send("test/open", user: "ann")));
        }

        [Fact]
        public void Grid_read_answers_the_posted_page_sort_and_filter_from_the_database()
        {
            // The five keys starting with "k" sort to k5, k4, k3, k2, k1. Page 2 of size 2 is k3
            // and k2, and each has Consumed 2, its key length.
            var result = JObject.Parse(Body(Send("test/grid/Read", "sort=Key-desc&page=2&pageSize=2&group=&filter=Key~startswith~'k'")));

            Assert.Equal(5, (int)result["Total"]);
            Assert.Equal(new[] { "k3", "k2" }, result["Data"].Select(x => (string)x["Key"]));
            Assert.Equal(new[] { 2, 2 }, result["Data"].Select(x => (int)x["Consumed"]));
        }

        [Fact]
        public void Alert_sent_before_a_redirect_is_shown_on_the_next_page_once()
        {
            // The redirect to Show is followed automatically, so this body is the first display of
            // the alert. The next request shows none.
            var shown = JArray.Parse(Body(Send("test/alert/send")));

            var alert = (JObject)shown.Single();
            Assert.Equal("Saved", (string)alert["Title"]);
            Assert.Equal("The record is saved", (string)alert["Message"]);
            Assert.Empty(JArray.Parse(Body(Send("test/alert/show"))));
        }
    }
}
