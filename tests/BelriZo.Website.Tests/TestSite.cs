using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BelriZo.Client;
using BelriZo.WindowsService;
using LicensingServer;
using MelveTec;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriZo.Website.Tests
{
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<TestSite>
    {
    }

    /// <summary>
    /// The site as the program serves it: a site folder with the site's assemblies in its bin and its own Web.config,
    /// served by the program's embedded web server over HTTPS for every host name (its own certificate trusted here); the
    /// config's database is a new PostgreSQL database (MELVETEC_TEST_POSTGRESQL names a role that may create one), and
    /// its activation server the licensing stand-in.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        public static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "belrizo-" + Guid.NewGuid().ToString("N"));
        private readonly AppDomain _domain;
        private readonly dynamic _host;
        private readonly ActivationServer _activation;
        private readonly string _database;

        public TestSite()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var site = Directory.CreateDirectory(Path.Combine(_root, "site", "bin")).Parent.FullName;
            foreach (var file in new[] { "*.dll", "*.exe", "*.config" }.SelectMany(pattern => Directory.GetFiles(bin, pattern)))
                File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)));

            _database = "site_" + Guid.NewGuid().ToString("N");
            Execute("CREATE DATABASE " + _database);
            var port = FreePort();
            Url = "https://127.0.0.1:" + port + "/";
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                certificate.Subject == "CN=" + CertificateHandler.DefaultCertificateName;
            var activationUrl = "http://127.0.0.1:" + FreePort() + "/api/v1/";
            _activation = new ActivationServer(activationUrl);
            _activation.Start();

            var config = XDocument.Load(Path.Combine(bin, "Site.config"));
            config.Descendants("add").Single(x => (string)x.Attribute("name") == "PrimaryDatabase")
                .SetAttributeValue("connectionString", Database.SetConnectionStringVariable(PostgreSQL, "Database", _database));
            config.Descendants("add").Single(x => (string)x.Attribute("key") == "PrimaryPort").SetAttributeValue("value", port);
            config.Root.Element("Activation").Element("WebClient").SetAttributeValue("baseUrl", activationUrl);
            config.Save(Path.Combine(site, "Web.config"));

            var hostConfig = Path.Combine(_root, "host.config");
            File.WriteAllText(hostConfig, "<configuration><appSettings><add key='address' value='*'/><add key='port' value='" + port + "'/>" +
                "<add key='siteFolder' value='" + site + "'/></appSettings></configuration>");
            _domain = AppDomain.CreateDomain("web server", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = hostConfig });
            _host = _domain.CreateInstanceAndUnwrap("Pleasant.WilcoWebServer", "Pleasant.WilcoWebServer.Service.Host");
            _host.Start();
        }

        public string Url { get; }

        /// <summary>The API client (020) signed in as admin; its user trusts the server's own certificate (its name is not the host's).</summary>
        public BelriZoClient ApiClient(string password = "admin")
        {
            BelriZoClient.ClearToken();
            var secure = new SecureString();
            foreach (var c in password)
                secure.AppendChar(c);
            return new BelriZoClient(Url + "OAuth2/Token", Url + "api/v3/rest", "admin", secure, () => true,
                (sender, certificate, chain, errors) => certificate.Subject == "CN=" + CertificateHandler.DefaultCertificateName);
        }

        /// <summary>The site's database.</summary>
        public string ConnectionString => Database.SetConnectionStringVariable(PostgreSQL, "Database", _database);

        /// <summary>Runs SQL on the site's database, for what no page of the site sets.</summary>
        public void ExecuteOnSite(string sql, params object[] values) => Execute(sql, ConnectionString, values);

        private static void Execute(string sql, string connectionString = null, params object[] values)
        {
            using (var admin = new Npgsql.NpgsqlConnection((connectionString ?? PostgreSQL) + ";Pooling=false"))
            {
                admin.Open();
                using (var command = admin.CreateCommand())
                {
                    command.CommandText = sql;
                    for (var i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("p" + i, values[i]);
                    command.ExecuteNonQuery();
                }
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
            _host.Stop();
            AppDomain.Unload(_domain);
            _activation.Dispose();
            Execute("DROP DATABASE " + _database + " WITH (FORCE)");
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }
    }

    /// <summary>A browser: its cookies, the last page and where it was sent.</summary>
    public class Browser
    {
        private readonly TestSite _site;
        private readonly CookieContainer _cookies = new CookieContainer();

        public Browser(TestSite site)
        {
            _site = site;
        }

        public HttpStatusCode Status { get; private set; }

        public string Page { get; private set; }

        public string Location { get; private set; }

        /// <summary>The client's address as a proxy in front of the site names it (X_FORWARDED_FOR), if set.</summary>
        public string ForwardedFor { get; set; }

        /// <summary>The host name the request names, if not the site's.</summary>
        public string Host { get; set; }

        public string Get(string path) => Send(path, null);

        /// <summary>Deletes a user on the users' page, signed in as admin: an unlicensed server allows three users, so a
        /// test removes those it makes.</summary>
        public void DeleteUser(string id)
        {
            Get("Users/Manage/" + id + "/Detail");
            Post("Users/Manage/" + id + "/Delete");
        }

        /// <summary>Posts the form fields with the anti-forgery token of the last page.</summary>
        public string Post(string path, params string[] fields)
        {
            var form = fields.Concat(new[] { "__RequestVerificationToken", Token() }).ToArray();
            return Send(path, string.Join("&", Enumerable.Range(0, form.Length / 2).Select(i => form[2 * i] + "=" + Uri.EscapeDataString(form[2 * i + 1]))));
        }

        /// <summary>Posts the form fields and one file as multipart/form-data, with the anti-forgery token of the last page.</summary>
        public string PostFile(string path, string fileField, string fileName, string fileContent, params string[] fields)
        {
            var boundary = Guid.NewGuid().ToString("N");
            var form = fields.Concat(new[] { "__RequestVerificationToken", Token() }).ToArray();
            var parts = Enumerable.Range(0, form.Length / 2).Select(i => "Content-Disposition: form-data; name=\"" + form[2 * i] + "\"\r\n\r\n" + form[2 * i + 1])
                .Concat(new[] { "Content-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\n\r\n" + fileContent });
            return Send(path, string.Concat(parts.Select(part => "--" + boundary + "\r\n" + part + "\r\n")) + "--" + boundary + "--\r\n", "multipart/form-data; boundary=" + boundary);
        }

        private string Token() => Regex.Match(Page ?? "", "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value;

        public string Cookie(string name) => _cookies.GetCookies(new Uri(_site.Url))[name]?.Value;

        private string Send(string path, string form, string contentType = "application/x-www-form-urlencoded")
        {
            var request = (HttpWebRequest)WebRequest.Create(_site.Url + path.TrimStart('/'));
            request.CookieContainer = _cookies;
            request.Timeout = 300000;
            request.AllowAutoRedirect = false;
            if (ForwardedFor != null)
                request.Headers["X_FORWARDED_FOR"] = ForwardedFor;
            if (Host != null)
                request.Host = Host;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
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
