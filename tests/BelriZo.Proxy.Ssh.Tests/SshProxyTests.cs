using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Proxy.Ssh.Startup;
using MelveTec;
using Microsoft.DevTunnels.Ssh;
using Microsoft.DevTunnels.Ssh.Events;
using Microsoft.DevTunnels.Ssh.Messages;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Proxy.Ssh.Tests
{
    public class SshProxyTests
    {
        [Fact]
        public void Login_names_give_a_proxy_session_or_a_playback_and_other_forms_none()
        {
            var proxy = SshSessionInfo.Parse("alice:web01");
            Assert.Equal(SshSessionType.SshProxy, proxy.SessionType);
            Assert.Equal("alice", proxy.Username);
            Assert.Equal("web01", proxy.SessionIdentifier);
            var playback = SshSessionInfo.Parse("alice:PlayBack:42");
            Assert.Equal(SshSessionType.SshPlayback, playback.SessionType);
            Assert.Equal("42", playback.SessionIdentifier);
            foreach (var name in new[] { null, "", "alice", "alice:", ":web01", "alice::web01", "alice:replay:42", "alice:playback:42:1" })
            {
                Assert.Null(SshSessionInfo.Parse(name));
            }
        }

        [Fact]
        public void The_first_build_makes_and_saves_a_server_key_and_the_next_reuses_it()
        {
            using (ProxySetup.NewSeededEngine())
            {
                var settings = Service.Get<ISettingsBusinessLayer>();
                var builder = Service.Get<IProxySshConfigurationBuilder>();

                var first = builder.Build(settings.ReadUserSettingsNoUser(null));
                Assert.Equal(22, first.ServerPort);
                Assert.StartsWith("-----BEGIN RSA PRIVATE KEY-----", first.ServerKey);
                Assert.Equal(first.ServerKey, settings.ReadUserSettingsNoUser(null).SshServerKey);
                Assert.Equal(16, first.ServerKey.CalculateFingerprintMD5().Split(':').Length);

                var second = builder.Build(settings.ReadUserSettingsNoUser(null));
                Assert.Equal(first.ServerKey, second.ServerKey);
            }
        }

        [Fact]
        public void The_sign_in_manager_takes_the_right_password_of_a_proxy_user_only()
        {
            using (ProxySetup.NewSeededEngine())
            {
                ProxySetup.AddUser("alice", true);
                ProxySetup.AddUser("bob", false);
                var signIn = Service.Get<SshProxySignInManager>();

                // As a session signs in: as an anonymous SSH proxy client of that address.
                using (Service.Get<ISshProxyOperationContextProvider>().GetAnonymousContext("127.0.0.1"))
                {
                    Assert.Equal("Success", signIn.VerifyProxyUser("alice", "alice", out var identity));
                    Assert.Equal("alice", identity.Name);
                    Assert.Equal("VerificationFailure", signIn.VerifyProxyUser("alice", "wrong", out identity));
                    Assert.Null(identity);
                    Assert.Equal(SshProxySignInManager.ProxyUserDeniedResult, signIn.VerifyProxyUser("bob", "bob", out identity));
                }
            }
        }

        [Fact]
        public void A_user_reaches_the_entrys_host_through_the_proxy_with_the_stored_login_and_the_session_is_recorded()
        {
            using (ProxySetup.NewSeededEngine())
            {
                ProxySetup.AddUser("alice", true);
                var admin = ProxySetup.ContextOf("admin");
                var business = Service.Get<IBelriZoBusinessLayer>();
                var settingsLayer = Service.Get<ISettingsBusinessLayer>();
                using (var host = new FakeHost("root", "s3cret"))
                {
                    Guid rootId;
                    using (var scope = new DataScope(RepoSource.New()))
                    {
                        rootId = scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null).Id;
                    }
                    var entryId = business.CreateCredential(admin, new BelriZo.Business.Credential { Name = "web01", Username = "root", Password = "s3cret", Url = "127.0.0.1:" + host.Port, CredentialGroupId = rootId });
                    business.UpdateCredentialProxySettings(admin, new CredentialProxySettings { CredentialId = entryId, UniqueIdentifier = "web01", InheritName = true, InheritSecret = true, PostUrls = new System.Collections.Generic.List<string>(), RedirectEarlyUrls = new System.Collections.Generic.List<string>() });
                    var settings = settingsLayer.ReadUserSettingsNoUser(admin);
                    settings.SshProxyPort = ProxySetup.FreePort();
                    settings.EnableSshRecording = true;
                    settingsLayer.UpdateUserSettingsNoUser(admin, settings);

                    var server = new ProxySshServerHost(Service.Get<IProxySshConfigurationBuilder>(), settingsLayer);
                    server.Start();
                    try
                    {
                        Assert.Equal("hello root\n", Shell(settings.SshProxyPort, "alice:web01", "alice"));
                        Assert.Null(Shell(settings.SshProxyPort, "alice:web01", "wrong"));
                    }
                    finally
                    {
                        server.Stop();
                    }
                    Thread.Sleep(500);
                    using (var scope = new DataScope(RepoSource.New()))
                    {
                        var record = scope.Repository.Linq<IProxySessionRecord>().Single();
                        Assert.Equal(entryId, record.Credential.Id);
                        Assert.Equal("alice", record.Username);
                        var recording = Service.Get<BelriZo.Business.SessionRecording.ISessionRecordingBusinessLayer>().GetRecordedSessionStream(admin, record.Id);
                        using (recording.SessionStream)
                        {
                            Assert.Equal("hello root\n", Encoding.ASCII.GetString(recording.GetNextPacket().DataBytes));
                        }
                    }
                }
            }
        }

        /// <summary>What the shell of a session as that user sends before it closes; null if the login is refused.</summary>
        private static string Shell(int port, string user, string password)
        {
            using (var tcp = new TcpClient("127.0.0.1", port))
            using (var session = new SshClientSession(new SshSessionConfiguration(), new System.Diagnostics.TraceSource("test")))
            {
                session.Authenticating += (s, e) => e.AuthenticationTask = Task.FromResult(new ClaimsPrincipal());
                session.ConnectAsync(tcp.GetStream(), CancellationToken.None).Wait();
                if (!session.AuthenticateAsync(new SshClientCredentials(user, password), CancellationToken.None).Result) return null;
                var channel = session.OpenChannelAsync(CancellationToken.None).Result;
                var output = new StringBuilder();
                var closed = new TaskCompletionSource<bool>();
                channel.DataReceived += (s, data) => { lock (output) output.Append(Encoding.ASCII.GetString(data.ToArray())); channel.AdjustWindow((uint)data.Count); };
                channel.Closed += (s, e) => closed.TrySetResult(true);
                Assert.True(channel.RequestAsync(new ChannelRequestMessage { RequestType = "shell", WantReply = true }, CancellationToken.None).Result);
                Assert.True(closed.Task.Wait(10000));
                return output.ToString();
            }
        }

        /// <summary>An SSH host on loopback that takes one user name and password and greets that user in its shell.</summary>
        private sealed class FakeHost : IDisposable
        {
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

            public FakeHost(string user, string password)
            {
                _listener.Start();
                Task.Run(async () =>
                {
                    var session = new SshServerSession(new SshSessionConfiguration(), new System.Diagnostics.TraceSource("host"));
                    session.Credentials = new SshServerCredentials(SshHelpers.LoadServerKey(SshHelpers.GenerateNewServerKey()));
                    session.Authenticating += (s, e) =>
                    {
                        if (e.Username == user && e.Password == password) e.AuthenticationTask = Task.FromResult(new ClaimsPrincipal(new ClaimsIdentity("host")));
                    };
                    session.ChannelOpening += (s, e) => e.Channel.Request += (s2, request) =>
                    {
                        request.IsAuthorized = request.RequestType == "shell";
                        if (request.IsAuthorized)
                        {
                            var channel = e.Channel;
                            Task.Run(async () =>
                            {
                                await channel.SendAsync(Microsoft.DevTunnels.Ssh.Buffer.From(Encoding.ASCII.GetBytes("hello " + user + "\n")), CancellationToken.None);
                                await channel.CloseAsync(CancellationToken.None);
                            });
                        }
                    };
                    await session.ConnectAsync(new NetworkStream(await _listener.AcceptSocketAsync(), true), CancellationToken.None);
                });
            }

            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            public void Dispose() => _listener.Stop();
        }
    }
}
