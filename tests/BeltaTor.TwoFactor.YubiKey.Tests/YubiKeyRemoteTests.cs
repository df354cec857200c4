using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using BeltaTor.Model;
using BeltaTor.Owin.Tests;
using BeltaTor.TwoFactor.YubiKey.Remote;
using MelveTec;
using Pleasant.DependencyInjection;
using Xunit;

namespace BeltaTor.TwoFactor.YubiKey.Tests
{
    public class YubiKeyRemoteTests
    {
        private static readonly byte[] ApiKey = Encoding.ASCII.GetBytes("validation-api-key");

        [Fact]
        public void The_validation_server_decides_an_otp_of_the_user_s_key_and_another_key_s_otp_is_refused_unasked()
        {
            using (var server = new ValidationServer())
            {
                var user = Site.CreateUser("Secret-1", policy =>
                {
                    policy.TwoFactorRequired = true;
                    policy.SetTwoFactorConfiguration(new YubiKeyPolicyConfiguration("42", Convert.ToBase64String(ApiKey), new[] { server.Url }));
                });
                using (var scope = new TransactionDataScope(RepoSource.New<IUser>()))
                {
                    var stored = Service.Get<IUserLocator<IUser>>().GetUser(scope.Repository, user.Id);
                    stored.SetTwoFactorConfiguration(stored.DirectPolicy.GetTwoFactorConfiguration<YubiKeyPolicyConfiguration>(Remote.YubiKey.ProviderKey).Create("vvcccbhlbcgd"));
                    scope.FlushAndComplete();
                }

                // The server does not decrypt the OTP. It decides only by the signature and
                // whether it has seen the OTP before.
                var otp = "vvcccbhlbcgd" + "dteffujehknhfjbrjnlnldnhcujvddbi";
                Assert.Equal(200, Site.RequestToken(user.UserName, "Secret-1", Remote.YubiKey.ProviderKey, otp).StatusCode);
                // On the second use the server answers REPLAYED_OTP.
                Assert.Equal(400, Site.RequestToken(user.UserName, "Secret-1", Remote.YubiKey.ProviderKey, otp).StatusCode);
                // This OTP carries another key's public id and is refused without asking the
                // server.
                Assert.Equal(400, Site.RequestToken(user.UserName, "Secret-1", Remote.YubiKey.ProviderKey, "vvcccccccccc" + otp.Substring(12)).StatusCode);
                // Exactly the two requests above reached the server.
                Assert.Equal(2, server.Requests);
            }
        }

        /// <summary>
        /// A loopback validation server (protocol 2.0): checks the request's signature and answers
        /// OK for an OTP it has not seen, REPLAYED_OTP for one it has, signed with the API key.
        /// </summary>
        private class ValidationServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly HashSet<string> _seen = new HashSet<string>();

            public ValidationServer()
            {
                // Binding to port 0 finds a free port, which is released again for HttpListener.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/wsapi/2.0/verify";
                probe.Stop();
                // The HttpListener prefix must end with '/', so "…/wsapi/2.0/" is registered and
                // the verify path falls under it.
                _listener.Prefixes.Add(Url.Replace("verify", ""));
                _listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public string Url { get; }
            public int Requests { get; private set; }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        var context = _listener.GetContext();
                        Requests++;
                        var query = context.Request.QueryString;
                        // The signature covers every parameter except h itself.
                        var parameters = query.AllKeys.Where(k => k != "h").ToDictionary(k => k, k => query[k]);
                        var answer = new Dictionary<string, string> { { "otp", query["otp"] }, { "nonce", query["nonce"] }, { "t", DateTime.UtcNow.ToString("o") } };
                        // A bad signature is checked first. HashSet.Add returns false for an OTP
                        // already seen, which gives REPLAYED_OTP.
                        answer["status"] = Sign(parameters) != query["h"] ? "BAD_SIGNATURE" : _seen.Add(query["otp"]) ? "OK" : "REPLAYED_OTP";
                        // The answer is signed with its status included, before h is added.
                        answer["h"] = Sign(answer);
                        var body = Encoding.ASCII.GetBytes(string.Concat(answer.Select(x => x.Key + "=" + x.Value + "\r\n")));
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }

            private static string Sign(IDictionary<string, string> values)
            {
                using (var hmac = new HMACSHA1(ApiKey))
                    return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(string.Join("&", values.OrderBy(x => x.Key, StringComparer.Ordinal).Select(x => x.Key + "=" + x.Value)))));
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }
    }
}
