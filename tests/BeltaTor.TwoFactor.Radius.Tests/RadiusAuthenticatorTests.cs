using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using BeltaTor.Model;
using BeltaTor.Owin.Tests;
using MelveTec;
using Pleasant.DependencyInjection;
using Xunit;

namespace BeltaTor.TwoFactor.Radius.Tests
{
    public class RadiusAuthenticatorTests
    {
        private const string Secret = "shared-secret";

        [Theory]
        [InlineData(RadiusAuthenticationProtocol.PAP)]
        [InlineData(RadiusAuthenticationProtocol.CHAP)]
        public void The_radius_server_decides_the_token_and_a_forged_answer_is_refused(RadiusAuthenticationProtocol protocol)
        {
            // The server accepts only the password "123456".
            using (var server = new RadiusServer("123456"))
            {
                var user = Site.CreateUser("Secret-1", policy =>
                {
                    policy.TwoFactorRequired = true;
                    policy.SetTwoFactorConfiguration(new RadiusAuthenticatorPolicyConfiguration(Secret, "127.0.0.1", server.Port, protocol: protocol));
                });
                using (var scope = new TransactionDataScope(RepoSource.New<IUser>()))
                {
                    var stored = Service.Get<IUserLocator<IUser>>().GetUser(scope.Repository, user.Id);
                    stored.SetTwoFactorConfiguration(stored.DirectPolicy.GetTwoFactorConfiguration<RadiusAuthenticatorPolicyConfiguration>(RadiusAuthenticator.ProviderKey).Create());
                    scope.FlushAndComplete();
                }

                Assert.Equal(200, Site.RequestToken(user.UserName, "Secret-1", RadiusAuthenticator.ProviderKey, "123456").StatusCode);
                // The User-Name attribute carries the account's user name.
                Assert.Equal(user.UserName, server.LastUserName);
                Assert.Equal(400, Site.RequestToken(user.UserName, "Secret-1", RadiusAuthenticator.ProviderKey, "654321").StatusCode);
                server.ForgeAnswers = true;
                // The right code with a wrongly signed answer is still refused, so the client
                // checks the Response Authenticator.
                Assert.Equal(400, Site.RequestToken(user.UserName, "Secret-1", RadiusAuthenticator.ProviderKey, "123456").StatusCode);
            }
        }

        /// <summary>
        /// A loopback RADIUS server (RFC 2865): Access-Accept when the PAP or CHAP password is the
        /// expected one, else Access-Reject; a forged answer carries a wrong Response Authenticator.
        /// </summary>
        private class RadiusServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which Port reads back.
            /// </summary>
            private readonly UdpClient _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            private readonly string _password;

            public RadiusServer(string password)
            {
                _password = password;
                // A background thread keeps no test process alive. Dispose closes the socket,
                // which ends Receive with one of the exceptions caught below.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port => ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
            public string LastUserName { get; private set; }
            public bool ForgeAnswers { get; set; }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        var client = new IPEndPoint(IPAddress.Any, 0);
                        var request = _udp.Receive(ref client);
                        // The Request Authenticator is bytes 4 to 19 of the packet.
                        var authenticator = request.Skip(4).Take(16).ToArray();
                        byte[] userName = null, papPassword = null, chapPassword = null;
                        // Attributes start at offset 20 and run to the big-endian Length in bytes
                        // 2 and 3. Each attribute is a type byte, a length byte that counts both
                        // header bytes, and the value. A length of 8 means a 6-byte value.
                        for (var i = 20; i < (request[2] << 8 | request[3]); i += request[i + 1])
                        {
                            var value = request.Skip(i + 2).Take(request[i + 1] - 2).ToArray();
                            if (request[i] == 1) userName = value;
                            if (request[i] == 2) papPassword = value;
                            if (request[i] == 3) chapPassword = value;
                        }
                        LastUserName = Encoding.ASCII.GetString(userName);
                        var expected = Encoding.ASCII.GetBytes(_password);
                        var accepted = papPassword != null
                            ? Unhide(papPassword, authenticator).SequenceEqual(expected.Concat(new byte[16 - expected.Length]))
                            : Md5(new[] { chapPassword[0] }, expected, authenticator).SequenceEqual(chapPassword.Skip(1));
                        // Code 2 is Access-Accept and code 3 is Access-Reject. The answer keeps
                        // the request's identifier, has length 20 with no attributes, and its
                        // authenticator is filled in below.
                        var answer = new byte[] { (byte)(accepted ? 2 : 3), request[1], 0, 20 }.Concat(new byte[16]).ToArray();
                        // MD5(code, identifier, length + Request Authenticator + shared secret). A
                        // forged answer uses another secret, so the client's check fails.
                        var responseAuthenticator = Md5(answer.Take(4).ToArray(), authenticator, Encoding.UTF8.GetBytes(ForgeAnswers ? "forged" : Secret));
                        Array.Copy(responseAuthenticator, 0, answer, 4, 16);
                        _udp.Send(answer, answer.Length, client);
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                catch (SocketException)
                {
                }
            }

            /// <summary>The first 16 bytes of a hidden User-Password (enough for a six-digit token).</summary>
            private static byte[] Unhide(byte[] hidden, byte[] authenticator)
            {
                // MD5(secret + Request Authenticator) unhides one block, which covers a password
                // of up to 16 bytes.
                var key = Md5(Encoding.UTF8.GetBytes(Secret), authenticator);
                return hidden.Take(16).Select((b, i) => (byte)(b ^ key[i])).ToArray();
            }

            private static byte[] Md5(params byte[][] parts)
            {
                using (var md5 = MD5.Create())
                    return md5.ComputeHash(parts.SelectMany(x => x).ToArray());
            }

            public void Dispose()
            {
                _udp.Close();
            }
        }
    }
}
