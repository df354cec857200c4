using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;
using Pleasant.Net.Mail.Tests;
using Xunit;

namespace BelriZo.Website.Tests
{
    [Collection("site")]
    public class SecureSiteTests
    {
        private readonly TestSite _site;

        public SecureSiteTests(TestSite site)
        {
            _site = site;
        }

        [Fact]
        public void The_password_reset_mail_links_to_the_reset_page_at_the_sites_scheme_host_and_port()
        {
            // The loopback SMTP server listens on a port that was free a moment before, and the
            // site's mail account is pointed at the same port below.
            var port = TestSite.FreePort();
            using (var smtp = new LoopbackSmtpServer(port))
            {
                var browser = new Browser(_site);
                // The form page is loaded first because Post takes the anti-forgery token from the
                // last page.
                browser.Get("Account/ForgotPassword");
                // The server's mail account and the administrator's address: no page of this part sets them.
                _site.ExecuteOnSite("UPDATE \"SmtpConfig\" SET \"Enabled\" = true, \"Host\" = '127.0.0.1', \"Port\" = @p0, \"From\" = @p1, \"Username\" = NULL, \"Password\" = NULL",
                    port, "server@site.test");
                _site.ExecuteOnSite("UPDATE \"User\" SET \"Email\" = @p0, \"EmailConfirmed\" = true WHERE \"UserName\" = 'admin'", "admin@site.test");
                try
                {
                    browser.Post("Account/ForgotPassword", "Email", "admin@site.test");

                    // Single fails the test when no mail, or more than one, reached the server.
                    var mail = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(smtp.Messages.Single())));
                    var link = Regex.Match(mail.TextBody, @"https?://\S+").Value;
                    Assert.StartsWith(_site.Url + "Account/Password/Reset?", link);
                    // The link's path is opened on the same site. The confirm field shows that the
                    // reset form was served rather than an error.
                    Assert.Contains("name=\"ConfirmPassword\"", browser.Get(link.Substring(_site.Url.Length)));
                    Assert.Equal(HttpStatusCode.OK, browser.Status);
                }
                finally
                {
                    // Mail is switched off again because the site, and its database, is shared by
                    // every test in the "site" collection.
                    _site.ExecuteOnSite("UPDATE \"SmtpConfig\" SET \"Enabled\" = false");
                }
            }
        }

        [Fact]
        public void The_proxy_portals_sign_in_leg_answers_on_the_proxy_domain_only()
        {
            // The HTTP proxy sends the browser to https://<proxy domain>/Auth (proxy.net until the settings change it);
            // there the portal has the user sign in first, and comes back.
            Assert.StartsWith("302 /ProxyPortalAuth/ProxySignIn?returnUrl=%2FAuth%3FRetUrl%3D", Get("proxy.net", "Auth?RetUrl=http%3a%2f%2fintranet.test%2f"));
            Assert.StartsWith("302 /ProxyPortalAuth/ProxySignIn?returnUrl=%2FDelay", Get("proxy.net", "Delay"));
            // The same path on the site's own address is not found, so the sign-in leg depends on
            // the host name.
            Assert.Equal("404 ", Get("127.0.0.1", "Auth?RetUrl=http%3a%2f%2fintranet.test%2f"));
        }

        /// <summary>The status and where the answer sends the browser, for a request naming that host.</summary>
        private string Get(string host, string path)
        {
            var request = (HttpWebRequest)WebRequest.Create(_site.Url + path);
            request.Host = host;
            // Redirects are not followed, so the 302 and its Location are what comes back.
            request.AllowAutoRedirect = false;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return (int)response.StatusCode + " " + response.Headers["Location"];
            }
            catch (WebException e) when (e.Response != null)
            {
                using (var response = (HttpWebResponse)e.Response)
                    return (int)response.StatusCode + " " + response.Headers["Location"];
            }
        }
    }
}
