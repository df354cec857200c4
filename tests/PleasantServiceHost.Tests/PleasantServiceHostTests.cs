using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BelriZo.WindowsService;
using Xunit;

namespace PleasantServiceHost.Tests
{
    /// <summary>
    /// Runs the service host as mono-service does, in a domain whose configuration names the service folder, with a
    /// service folder for the embedded web server (009) serving a site folder made here.
    /// </summary>
    public class PleasantServiceHostTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "psh-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Binding to port 0 makes the OS pick an unused loopback port. The listener is stopped
        /// straight away so the web server can take that port.
        /// </summary>
        private readonly int _port = FreePort();

        /// <summary>
        /// The validation callback is process-wide, so it is set once for every test here.
        /// </summary>
        static PleasantServiceHostTests()
        {
            // The web server serves HTTPS with the program's own certificate.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                certificate.Subject == "CN=" + CertificateHandler.DefaultCertificateName;
        }

        public void Dispose()
        {
            // A file still held open makes the delete throw IOException. That is ignored so
            // cleanup never fails a test.
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private string Url => "https://127.0.0.1:" + _port + "/Default.aspx?q=1";

        private void MakeWebServerFolder(string serviceXml)
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var folder = Directory.CreateDirectory(Path.Combine(_root, "services", "web")).FullName;
            // File.Copy does not create folders, so tools must exist before makecert.exe is copied
            // into it.
            Directory.CreateDirectory(Path.Combine(folder, "tools"));
            foreach (var file in new[] { "EmbeddedWebserver.dll", "Pleasant.WilcoWebServer.dll", "Pleasant.dll", "NLog.dll", "BelriZo.WindowsService.dll", "tools/makecert.exe" })
                File.Copy(Path.Combine(bin, file), Path.Combine(folder, file));
            File.WriteAllText(Path.Combine(folder, "PleasantServiceHost.xml"), serviceXml);
            // The site folder resolves from _root/services/web up two levels, to the _root/site
            // folder made below.
            File.WriteAllText(Path.Combine(folder, "web.config"), "<configuration><appSettings>" +
                "<add key='address' value='127.0.0.1'/><add key='port' value='" + _port + "'/>" +
                "<add key='siteFolder' value='../../site'/></appSettings></configuration>");

            // Creating site/bin creates site too, and Parent gives the site folder.
            var site = Directory.CreateDirectory(Path.Combine(_root, "site", "bin")).Parent.FullName;
            // ASP.NET loads a site's assemblies from its bin folder.
            File.Copy(Path.Combine(bin, "Pleasant.WilcoWebServer.dll"), Path.Combine(site, "bin", "Pleasant.WilcoWebServer.dll"));
            // The page writes the method, query q and form f separated by spaces, so a GET with
            // q=1 gives "GET 1 " with a trailing space.
            File.WriteAllText(Path.Combine(site, "Default.aspx"), "<%@ Page Language=\"C#\" %>" +
                "<% Response.Cookies.Add(new HttpCookie(\"a\", \"1\")); Response.Cookies.Add(new HttpCookie(\"b\", \"2\")); %>" +
                "<%= Request.HttpMethod %> <%= Request.QueryString[\"q\"] %> <%= Request.Form[\"f\"] %>");
        }

        /// <summary>
        /// Config, Assembly and the host class. The test without Assembly leaves that element out.
        /// </summary>
        private const string WebServerXml = "<Service><Config>web.config</Config><Assembly>EmbeddedWebserver</Assembly>" +
            "<ServiceHosts><ServiceHostClass>EmbeddedWebserver.Host</ServiceHostClass></ServiceHosts></Service>";

        private string WriteConfig(string serviceFolder)
        {
            Directory.CreateDirectory(_root);
            var config = Path.Combine(_root, "PleasantServiceHost.exe.config");
            // NLog writes Info and above to log.txt, which the missing-folder test reads.
            File.WriteAllText(config, "<configuration>" +
                "<configSections><section name='nlog' type='NLog.Config.ConfigSectionHandler, NLog'/></configSections>" +
                "<appSettings><add key='serviceFolder' value='" + serviceFolder + "'/></appSettings>" +
                "<nlog><targets><target name='file' type='File' fileName='" + Path.Combine(_root, "log.txt") + "'/></targets>" +
                "<rules><logger name='*' minlevel='Info' writeTo='file'/></rules></nlog></configuration>");
            return config;
        }

        private PleasantServiceHost NewService(string serviceFolder)
        {
            // The new domain reads its configuration from the file written here. ApplicationBase
            // stays the test bin, so the host assembly resolves there.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = WriteConfig(serviceFolder) };
            var domain = AppDomain.CreateDomain("service host " + _port, null, setup);
            return (PleasantServiceHost)domain.CreateInstanceAndUnwrap("PleasantServiceHost", typeof(PleasantServiceHost).FullName);
        }

        private string Get()
        {
            using (var client = new WebClient())
                return client.DownloadString(Url);
        }

        private void AssertNothingListens()
        {
            // ConnectFailure means no listener is on the port, rather than an HTTP error from one.
            var e = Assert.Throws<WebException>(() => Get());
            Assert.Equal(WebExceptionStatus.ConnectFailure, e.Status);
        }

        [Fact]
        public void Started_host_serves_the_site_until_the_service_stops()
        {
            MakeWebServerFolder(WebServerXml);
            var service = NewService(Path.Combine(_root, "services"));

            service.Start();
            Assert.Equal("GET 1 ", Get());

            service.Stop();
            AssertNothingListens();
        }

        [Fact]
        public void Second_start_stops_the_first_hosts_before_starting_again()
        {
            MakeWebServerFolder(WebServerXml);
            var service = NewService(Path.Combine(_root, "services"));

            service.Start();
            // A host left running would hold the port, and the second one would fail to listen.
            service.Start();
            Assert.Equal("GET 1 ", Get());

            service.Stop();
            AssertNothingListens();
        }

        [Fact]
        public void Host_hands_the_form_to_the_site_and_each_cookie_back()
        {
            MakeWebServerFolder(WebServerXml);
            var service = NewService(Path.Combine(_root, "services"));
            service.Start();
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // HttpWebResponse.Cookies is filled only when the request has a CookieContainer.
                request.CookieContainer = new CookieContainer();
                using (var writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write("f=posted+value");
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    // The "+" in the form body decodes to a space.
                    Assert.Equal("POST 1 posted value", reader.ReadToEnd());
                    Assert.Equal("1", response.Cookies["a"]?.Value);
                    Assert.Equal("2", response.Cookies["b"]?.Value);
                }
            }
            finally
            {
                // Stopping in finally frees the port even when an assertion fails.
                service.Stop();
            }
        }

        /// <summary>
        /// Mono's listener answers a POST without a body (no Content-Length) with 411 itself, yet hands the request on
        /// with its connection closed. The program runs as mono-service runs it, in a process of its own: the test host
        /// outlives an exception that no code catches, the program does not.
        /// </summary>
        [Fact]
        public void The_web_server_answers_after_a_POST_without_a_body()
        {
            MakeWebServerFolder(WebServerXml);
            WriteConfig(Path.Combine(_root, "services"));
            // The program runs from _root beside PleasantServiceHost.exe.config, which WriteConfig
            // wrote there, so it picks that up as its configuration.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(file, Path.Combine(_root, Path.GetFileName(file)));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PleasantServiceHost.exe"), Path.Combine(_root, "PleasantServiceHost.exe"));
            // --no-daemon keeps mono-service in the foreground, so this Process is the program
            // itself and can be killed.
            using (var program = Process.Start(new ProcessStartInfo("mono-service", "--no-daemon -d:" + _root + " -l:" + Path.Combine(_root, "lock") + " PleasantServiceHost.exe") { UseShellExecute = false }))
            {
                try
                {
                    // Waits up to 120 × 500 ms = 60 s for the site to answer.
                    for (var tries = 0; tries < 120 && !Answers(); tries++)
                        Thread.Sleep(500);
                    // Raw TLS over TCP lets the request go out with no Content-Length, which
                    // WebClient would always add.
                    using (var client = new TcpClient("127.0.0.1", _port))
                    using (var tls = new SslStream(client.GetStream(), false, ServicePointManager.ServerCertificateValidationCallback))
                    {
                        // The stream was given the same callback, which accepts the program's own
                        // certificate.
                        tls.AuthenticateAsClient("127.0.0.1");
                        var request = Encoding.ASCII.GetBytes("POST /Default.aspx HTTP/1.1\r\nHost: 127.0.0.1:" + _port + "\r\n\r\n");
                        tls.Write(request, 0, request.Length);
                        Assert.StartsWith("HTTP/1.1 411", new StreamReader(tls, Encoding.ASCII).ReadLine());
                    }
                    // Still running after 2 s means the program outlived the bodiless POST.
                    Assert.False(program.WaitForExit(2000));
                    Assert.Equal("GET 1 ", Get());
                }
                finally
                {
                    // Kill throws on a process that has already exited.
                    if (!program.HasExited)
                        program.Kill();
                }
            }
        }

        private bool Answers()
        {
            try
            {
                // A WebException, such as a refused connection while the program starts, counts as
                // not answering yet.
                return Get() == "GET 1 ";
            }
            catch (WebException)
            {
                return false;
            }
        }

        [Fact]
        public void Service_xml_without_Assembly_fails_the_start()
        {
            MakeWebServerFolder("<Service><Config>web.config</Config><ServiceHosts><ServiceHostClass>EmbeddedWebserver.Host</ServiceHostClass></ServiceHosts></Service>");
            var service = NewService(Path.Combine(_root, "services"));

            Assert.Throws<NullReferenceException>(() => service.Start());
            AssertNothingListens();
        }

        [Fact]
        public void Missing_service_folder_starts_no_host()
        {
            MakeWebServerFolder(WebServerXml);
            var service = NewService(Path.Combine(_root, "no such folder"));

            service.Start();
            AssertNothingListens();
            // Start returns without throwing. It only logs the missing folder.
            Assert.Contains("Services folder does not exist: " + Path.Combine(_root, "no such folder"), File.ReadAllText(Path.Combine(_root, "log.txt")));
        }
    }
}
