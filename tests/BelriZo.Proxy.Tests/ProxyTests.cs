using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Web;
using BelriZo.Business;
using BelriZo.Proxy.Certificates;
using BelriZo.Proxy.CredentialPreFilter;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Proxy.Tests
{
    public class ProxyTests : IClassFixture<ProxyFixture>
    {
        private readonly ProxyFixture _proxy;

        public ProxyTests(ProxyFixture proxy)
        {
            _proxy = proxy;
        }

        [Fact]
        public void A_login_without_the_proxy_cookie_is_sent_to_the_portal_to_sign_in()
        {
            var token = _proxy.PostPlaceholderLogin(out var response);

            using (response)
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal("https://proxy.net/Auth?RetUrl=" + HttpUtility.UrlEncode(_proxy.LoginUrl) + "&ProxyToken=" + token + "&IsPost=True",
                    response.Headers["Location"]);
            }
        }

        [Fact]
        public void A_login_signed_in_at_the_portal_reaches_the_site_with_the_real_credentials()
        {
            _proxy.LogInThroughPortal();

            Assert.Equal("POST user=alice&pass=" + ProxyFixture.RealPassword, _proxy.SiteSaw);
        }

        [Fact]
        public void The_real_password_in_the_site_s_answer_is_hidden()
        {
            var page = _proxy.LogInThroughPortal();

            Assert.Equal("<p>Signed in as alice, password ph-pass</p>", page);
        }

        [Fact]
        public void An_unlicensed_server_sends_the_fifth_login_to_the_trial_delay()
        {
            var token = _proxy.SignInAtPortal();
            for (var i = 1; i < 5; i++)
            {
                using (var passed = _proxy.Send("POST", _proxy.LoginUrl, "user=ph-user&pass=ph-pass", token))
                    Assert.Equal(HttpStatusCode.OK, passed.StatusCode);
            }

            using (var fifth = _proxy.Send("POST", _proxy.LoginUrl, "user=ph-user&pass=ph-pass", token))
            {
                Assert.Equal(HttpStatusCode.Found, fifth.StatusCode);
                Assert.Equal("https://proxy.net/Delay?RetUrl=" + HttpUtility.UrlEncode(_proxy.LoginUrl), fifth.Headers["Location"]);
            }
        }

        [Fact]
        public void A_decrypted_tunnel_shows_a_certificate_for_its_host_signed_by_the_proxy_s_stored_root()
        {
            X509Certificate shown;
            using (var client = new TcpClient("127.0.0.1", _proxy.ProxyPort))
            {
                var stream = client.GetStream();
                var connect = Encoding.ASCII.GetBytes("CONNECT intranet.example:443 HTTP/1.1\r\nHost: intranet.example:443\r\n\r\n");
                stream.Write(connect, 0, connect.Length);
                var head = "";
                while (!head.EndsWith("\r\n\r\n")) head += (char)stream.ReadByte();
                Assert.StartsWith("HTTP/1.1 200", head);
                using (var tls = new SslStream(stream, false, (sender, certificate, chain, errors) => true))
                {
                    tls.AuthenticateAsClient("intranet.example");
                    shown = new X509CertificateParser().ReadCertificate(tls.RemoteCertificate.GetRawCertData());
                }
            }

            Service.Get<IRootCertificateStore>().LoadRootCertificate(out var root, out AsymmetricKeyParameter _);
            shown.Verify(root.GetPublicKey());
            Assert.Equal(root.SubjectDN, shown.IssuerDN);
            Assert.Contains("intranet.example", shown.GetSubjectAlternativeNames()[0][1].ToString());
        }

        [Fact]
        public void A_login_url_for_every_subdomain_of_a_domain_is_found_for_a_subdomain_that_has_its_own_entry_too()
        {
            var cache = new UnifiedCache(Service.Get<IProxyBusinessLayer>());
            var wide = Guid.NewGuid();
            var own = Guid.NewGuid();
            cache.AddMultipleToCache(new[]
            {
                new CredentialUrlsWithId(wide, new CredentialUrls(new[] { "https://_.example.test/login" }, new string[0])),
                new CredentialUrlsWithId(own, new CredentialUrls(new[] { "https://mail.example.test/admin" }, new string[0]))
            });

            Assert.Equal(new[] { wide }, cache.GetPostCredentialIds("https://mail.example.test/login"));
            Assert.Equal(new[] { own }, cache.GetPostCredentialIds("https://mail.example.test/admin"));
        }
    }
}
