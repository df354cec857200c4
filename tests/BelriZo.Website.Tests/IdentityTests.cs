using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using OtpNet;
using Xunit;

namespace BelriZo.Website.Tests
{
    /// <summary>Sign-in and its extra steps as a user and an administrator go through them on the site's pages.</summary>
    [Collection("site")]
    public class IdentityTests
    {
        private readonly TestSite _site;

        public IdentityTests(TestSite site)
        {
            _site = site;
        }

        [Fact]
        public void A_user_made_to_change_the_password_sets_a_new_one_at_sign_in_and_then_signs_in_with_it()
        {
            var admin = SignIn("admin", "admin");
            // Each test makes its own users and deletes them in finally, so they can run against
            // the shared site in any order.
            var id = CreateUser(admin, "forced");
            try
            {
                admin.Get("Users/Manage/" + id + "/Detail");
                admin.Post("Users/Manage/" + id + "/RequiresPasswordChange/Set");

                var user = SignIn("forced", "forced-Pass1");
                // A user flagged to change the password is not signed in yet; the sign-in sends
                // them to the new-password page, carrying RememberMe.
                Assert.Equal("/Account/Password/New?RememberMe=False", user.Location);
                user.Get(user.Location);
                user.Post("Account/Password/New?RememberMe=False", "Password", "Changed-Pass2", "ConfirmPassword", "Changed-Pass2");
                Assert.Equal("/", user.Location);

                Assert.Equal("/", SignIn("forced", "Changed-Pass2").Location);
                // The old password no longer works, so that sign-in gets no application cookie.
                Assert.Null(SignIn("forced", "forced-Pass1").Cookie(".AspNet.ApplicationCookie"));
            }
            finally
            {
                admin.DeleteUser(id);
            }
        }

        [Fact]
        public void The_e_mailed_reset_link_refuses_a_made_up_token_and_a_refused_password_resets_once_and_not_again()
        {
            var admin = SignIn("admin", "admin");
            var id = CreateUser(admin, "resets");
            // Disposing the sink stops its listener, but only after finally has turned the mail
            // settings off again.
            using (var mail = new MailSink())
            {
                SetMailServer(true, mail.Port);
                try
                {
                    var browser = new Browser(_site);
                    browser.Get("Account/ForgotPassword");
                    browser.Post("Account/ForgotPassword", "Email", "resets@example.com");
                    // Waits up to a minute for the site to send the reset mail.
                    Assert.True(mail.Messages.TryTake(out var message, 60000));
                    // The link ends at the first space, quote or angle bracket, which is where it
                    // stops in plain text or in markup.
                    var link = Regex.Match(message, @"Account/Password/Reset\?[^\s""<>]+").Value;
                    var token = Regex.Match(link, "Token=([^&]+)").Groups[1].Value;
                    Func<string, string, string> reset = (t, password) =>
                    {
                        // Each try loads the reset page first, as a browser would, and then posts
                        // the token under test.
                        browser.Get(link);
                        return browser.Post("Account/Password/Reset", "Id", id, "Token", t, "Password", password, "ConfirmPassword", password);
                    };

                    // A made-up token is refused before the real one is used, so the real token is
                    // still unspent here.
                    Assert.Contains("Invalid password reset token", reset("made-up-token", "Reset-Pass2"));
                    // The password check refuses the current password as the new one.
                    Assert.Contains("Password repeat", reset(token, "resets-Pass1"));
                    // A refused password leaves the token usable, so the same token still resets
                    // once here.
                    reset(token, "Reset-Pass2");
                    Assert.Equal("/Account/SignIn", browser.Location);
                    // The token is now spent and is refused like a made-up one.
                    Assert.Contains("Invalid password reset token", reset(token, "Reset-Pass3"));
                    Assert.Equal("/", SignIn("resets", "Reset-Pass2").Location);
                }
                finally
                {
                    SetMailServer(false, 25);
                    admin.DeleteUser(id);
                }
            }
        }

        [Fact]
        public void Sign_in_as_lands_the_administrator_on_the_other_users_account()
        {
            var admin = SignIn("admin", "admin");
            var id = CreateUser(admin, "other");
            try
            {
                // A second browser signs in as admin because Sign in as turns this session into
                // the other user's, and the first one must stay admin's so it can delete the user.
                var browser = SignIn("admin", "admin");
                browser.Get("Users/Manage/" + id + "/Detail");
                browser.Post("Users/Manage/" + id + "/SignInAs");
                Assert.Equal(HttpStatusCode.Found, browser.Status);
                Assert.Contains("<h1>other</h1>", browser.Get("Account"));
            }
            finally
            {
                admin.DeleteUser(id);
            }
        }

        [Fact]
        public void The_default_policy_saves_unchanged_and_a_new_policy_saves_with_its_defaults()
        {
            var admin = SignIn("admin", "admin");
            // The Id is read from the JSON text, so this relies on Name coming just before Id in
            // each row.
            var id = Regex.Match(admin.Post("Users/Policies/Read", "page", "1", "pageSize", "0"), "\"Name\":\"Default Policy\",\"Id\":\"([^\"]+)\"").Groups[1].Value;
            admin.Get("Users/Policies/" + id + "/Edit");
            // Posting the form's own values back unchanged must save and redirect to the detail
            // page.
            admin.Post("Users/Policies/" + id + "/Edit", FormFields(admin.Page));
            Assert.Equal("/Users/Policies/" + id + "/Detail", admin.Location);

            admin.Get("Users/Policies/Create");
            // Values put before the form's fields are read first, so "Defaults" replaces the empty
            // Name the form holds.
            admin.Post("Users/Policies/Create", new[] { "Name", "Defaults" }.Concat(FormFields(admin.Page)).ToArray());
            Assert.Equal("/Users/Policies", admin.Location);
        }

        [Fact]
        public void A_directory_is_created_and_edited_through_its_form_with_its_filters_and_attribute_mappings()
        {
            var admin = SignIn("admin", "admin");
            admin.Get("Users/Directories/Create/OpenLdap");
            admin.Post("Users/Directories/Create/OpenLdap", new[] { "Name", "Staff", "Alias", "staff", "Host", "127.0.0.1", "Username", "cn=admin", "Password", "secret",
                "Schema.BaseDN", "dc=example,dc=org", "Schema.UserFilter[0].Attribute", "ou", "Schema.UserFilter[0].Filter", "people" }.Concat(FormFields(admin.Page)).ToArray());
            Assert.Equal("/Users/Directories", admin.Location);

            var id = Regex.Match(admin.Post("Users/Directories/Read", "page", "1", "pageSize", "0"), "\"Name\":\"Staff\".*?\"Id\":\"([^\"]+)\"").Groups[1].Value;
            admin.Get("Users/Directories/" + id + "/Edit");
            Assert.Contains("value=\"people\"", admin.Page);
            // Only the new mapping and group filter are added; the user filter row comes back from
            // the page's own inputs, so "people" must still be there after the save.
            admin.Post("Users/Directories/" + id + "/Edit", new[] { "Schema.FieldMappings.Email", "mailAlternate", "Schema.GroupFilter[0].Attribute", "cn",
                "Schema.GroupFilter[0].Filter", "staff" }.Concat(FormFields(admin.Page)).ToArray());
            Assert.Equal("/Users/Directories", admin.Location);
            admin.Get("Users/Directories/" + id + "/Edit");
            Assert.Contains("value=\"mailAlternate\"", admin.Page);
            Assert.Contains("value=\"staff\"", admin.Page);
            Assert.Contains("value=\"people\"", admin.Page);
        }

        [Fact]
        public void A_directory_with_more_filters_than_the_form_s_four_rows_opens_for_editing()
        {
            var admin = SignIn("admin", "admin");
            admin.Get("Users/Directories/Create/OpenLdap");
            // Five filters, indexes 0 to 4, one more than the form's four rows; "value4" is the
            // fifth.
            var filters = new[] { "ou", "cn", "sn", "uid", "mail" }.SelectMany((attribute, i) => new[] { "Schema.UserFilter[" + i + "].Attribute", attribute,
                "Schema.UserFilter[" + i + "].Filter", "value" + i });
            admin.Post("Users/Directories/Create/OpenLdap", new[] { "Name", "Filtered", "Alias", "filtered", "Host", "127.0.0.1", "Username", "cn=admin",
                "Password", "secret", "Schema.BaseDN", "dc=example,dc=org" }.Concat(filters).Concat(FormFields(admin.Page)).ToArray());
            Assert.Equal("/Users/Directories", admin.Location);

            var id = Regex.Match(admin.Post("Users/Directories/Read", "page", "1", "pageSize", "0"), "\"Name\":\"Filtered\".*?\"Id\":\"([^\"]+)\"").Groups[1].Value;
            admin.Get("Users/Directories/" + id + "/Edit");
            Assert.Equal(HttpStatusCode.OK, admin.Status);
            Assert.Contains("value=\"value4\"", admin.Page);
        }

        [Fact]
        public void A_user_whose_policy_requires_two_factor_enrols_at_sign_in_with_google_authenticator_and_with_radius_and_is_signed_in()
        {
            var admin = SignIn("admin", "admin");
            var policy = CreatePolicy(admin, "Two-factor");
            admin.Get("Users/Policies/" + policy + "/google-authenticator");
            admin.Post("Users/Policies/" + policy + "/google-authenticator", new[] { "Enabled", "true", "CanEnroll", "true", "Issuer", "Security" }.Concat(FormFields(admin.Page)).ToArray());
            using (var radius = new RadiusServer("424242"))
            {
                admin.Get("Users/Policies/" + policy + "/radius");
                admin.Post("Users/Policies/" + policy + "/radius", new[] { "Enabled", "true", "CanEnroll", "true", "ServerUrl", "127.0.0.1", "Port", radius.Port.ToString(),
                    "SharedSecret", RadiusServer.Secret }.Concat(FormFields(admin.Page)).ToArray());
                var google = CreateUser(admin, "google", policy);
                var radiusUser = CreateUser(admin, "radius", policy);
                try
                {
                    var user = EnrolmentPage("google", "google-authenticator");
                    // The enrolment page shows the secret in Base32, hence the A-Z and 2-7
                    // letters.
                    var secret = Regex.Match(user.Page, "secret=([A-Z2-7]+)").Groups[1].Value;
                    // The code is computed from the current time, so it must be posted soon after
                    // it is made.
                    user.Post(FormAction(user.Page), new[] { "Token", new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp() }.Concat(FormFields(user.Page)).ToArray());
                    Follow(user);
                    Assert.Contains("<h1>google</h1>", user.Get("Account"));

                    user = EnrolmentPage("radius", "radius");
                    // The RADIUS server accepts only "424242", the password it was built with.
                    user.Post(FormAction(user.Page), new[] { "Token", "424242" }.Concat(FormFields(user.Page)).ToArray());
                    Follow(user);
                    // Shows that the site's request carried this user's name.
                    Assert.Equal("radius", radius.LastUserName);
                    Assert.Contains("<h1>radius</h1>", user.Get("Account"));
                }
                finally
                {
                    admin.DeleteUser(google);
                    admin.DeleteUser(radiusUser);
                }
            }
        }

        [Fact]
        public void A_users_own_disable_and_enable_of_an_embedded_yubikey_return_to_the_account_page()
        {
            var admin = SignIn("admin", "admin");
            var policy = CreatePolicy(admin, "YubiKey");
            admin.Get("Users/Policies/" + policy + "/yubikey-embedded");
            admin.Post("Users/Policies/" + policy + "/yubikey-embedded", new[] { "Enabled", "true", "CanDisable", "true" }.Concat(FormFields(admin.Page)).ToArray());
            var id = CreateUser(admin, "yubikey", policy);
            try
            {
                admin.Get("Users/Manage/" + id + "/yubikey-embedded");
                // The key is set up by the admin on the user's account, so it starts out enabled.
                admin.Post("Users/Manage/" + id + "/yubikey-embedded", new[] { "KeyIdentity", "cccccccbcjdu", "EncryptionKey", "00112233445566778899aabbccddeeff",
                    "InternalId", "0a1b2c3d4e5f" }.Concat(FormFields(admin.Page)).ToArray());

                // Again a second admin browser, which becomes the user's session while the first
                // one stays admin's.
                var user = SignIn("admin", "admin");
                user.Get("Users/Manage/" + id + "/Detail");
                user.Post("Users/Manage/" + id + "/SignInAs");
                // Disable must come first, since only an enabled key offers it; after that the
                // page offers Enable.
                foreach (var action in new[] { "Disable", "Enable" })
                {
                    Assert.Contains(action, user.Get("Account/yubikey-embedded"));
                    user.Post("Account/yubikey-embedded/" + action);
                    Assert.Equal("/Account", user.Location);
                    // Checks that the account page then shows "disabled", then "enabled".
                    Assert.Contains(action.ToLowerInvariant() + "d", user.Get("Account"));
                }
            }
            finally
            {
                admin.DeleteUser(id);
            }
        }

        private Browser SignIn(string userName, string password)
        {
            var browser = new Browser(_site);
            browser.Get("Account/SignIn");
            browser.Post("Account/SignIn", "UserName", userName, "Password", password);
            return browser;
        }

        /// <summary>A signed-in user with a confirmed address (name@example.com) and the password name + "-Pass1", of the policy if given.</summary>
        private static string CreateUser(Browser admin, string name, string policy = null)
        {
            admin.Get("Users/Manage/Create");
            admin.Post("Users/Manage/Create", new[] { "UserName", name, "Email", name + "@example.com", "EmailConfirmed", "true", "Password", name + "-Pass1",
                "ConfirmPassword", name + "-Pass1" }.Concat(FormFields(admin.Page)).ToArray());
            Assert.Equal("/Users/Manage", admin.Location);
            // pageSize 0 is sent to this list, and Single fails unless exactly one user has this
            // name.
            var id = (string)JObject.Parse(admin.Post("Users/Manage/Read", "page", "1", "pageSize", "0"))["Data"].Single(u => (string)u["UserName"] == name)["Id"];
            if (policy != null)
            {
                // The policy is set on its own edit after the create.
                admin.Get("Users/Manage/" + id + "/Edit");
                admin.Post("Users/Manage/" + id + "/Edit", new[] { "DirectPolicy", policy }.Concat(FormFields(admin.Page)).ToArray());
            }
            return id;
        }

        /// <summary>A new policy that requires two-factor sign-in, else with the form's defaults.</summary>
        private static string CreatePolicy(Browser admin, string name)
        {
            admin.Get("Users/Policies/Create");
            admin.Post("Users/Policies/Create", new[] { "Name", name, "TwoFactorRequired", "true" }.Concat(FormFields(admin.Page)).ToArray());
            // The name goes into the pattern as it is, so it must hold no regex characters or
            // quotes, and must come just before Id in the row.
            return Regex.Match(admin.Post("Users/Policies/Read", "page", "1", "pageSize", "0"), "\"Name\":\"" + name + "\",\"Id\":\"([^\"]+)\"").Groups[1].Value;
        }

        /// <summary>The user signs in, is sent to choose a two-factor method to enrol, and follows the provider's link to its page.</summary>
        private Browser EnrolmentPage(string userName, string provider)
        {
            var user = SignIn(userName, userName + "-Pass1");
            // A policy that requires two-factor sends a user who has no method yet to choose one
            // before they are signed in.
            Assert.Equal("/Account/Enroll?RememberMe=False", user.Location);
            user.Get(user.Location);
            user.Get("Account/Enroll/" + provider + "?RememberMe=False");
            Follow(user);
            return user;
        }

        /// <summary>
        /// The action is HTML-decoded because an ampersand in its query is written as &amp;amp; in
        /// the markup.
        /// </summary>
        private static string FormAction(string page) => WebUtility.HtmlDecode(Regex.Match(page, "<form action=\"([^\"]+)\"").Groups[1].Value);

        /// <summary>Follows the redirects of the last answer.</summary>
        private static void Follow(Browser browser)
        {
            // At most ten redirects are followed, and the chain must end on a page that answers
            // 200.
            for (var i = 0; i < 10 && browser.Status == HttpStatusCode.Found; i++)
                browser.Get(browser.Location);
            Assert.Equal(HttpStatusCode.OK, browser.Status);
        }

        /// <summary>
        /// The form's fields as a browser posts them: inputs (checked boxes only) and each list's selected option; but a
        /// policy's IP filters, whose empty row the policy form's script leaves out.
        /// </summary>
        private static string[] FormFields(string page)
        {
            var fields = new List<string>();
            // Singleline lets a select match across the lines of its options.
            foreach (Match field in Regex.Matches(page, "<input [^>]*>|<select [^>]*>.*?</select>", RegexOptions.Singleline))
            {
                var name = WebUtility.HtmlDecode(Regex.Match(field.Value, " name=\"([^\"]*)\"").Groups[1].Value);
                var selected = Regex.Match(field.Value, "<option[^>]*selected[^>]*>([^<]*)");
                // The antiforgery token is left out of the list, and so are the IP filter rows.
                // Unchecked boxes are skipped, as a browser does.
                if (name != "__RequestVerificationToken" && !name.StartsWith("IpFilterPolicies") && (!field.Value.Contains("type=\"checkbox\"") || field.Value.Contains("checked")))
                    fields.AddRange(new[] { name, WebUtility.HtmlDecode(field.Value.StartsWith("<select") ? selected.Groups[1].Value : Regex.Match(field.Value, " value=\"([^\"]*)\"").Groups[1].Value) });
            }
            return fields.ToArray();
        }

        /// <summary>Points the database's mail settings (read for each message) at the server on this machine's port, or turns them off.</summary>
        private void SetMailServer(bool enabled, int port)
        {
            // No WHERE clause, so every SmtpConfig row is changed.
            using (var connection = new Npgsql.NpgsqlConnection(_site.ConnectionString + ";Pooling=false"))
            using (var command = new Npgsql.NpgsqlCommand("UPDATE \"SmtpConfig\" SET \"Enabled\" = @enabled, \"Host\" = @host, \"Port\" = @port, \"Username\" = @none, \"From\" = @from", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("enabled", enabled);
                command.Parameters.AddWithValue("host", "127.0.0.1");
                command.Parameters.AddWithValue("port", port);
                // The user name is cleared.
                command.Parameters.AddWithValue("none", "");
                command.Parameters.AddWithValue("from", "server@example.com");
                command.ExecuteNonQuery();
            }
        }

        /// <summary>An SMTP server on loopback that keeps the text of each message it is sent.</summary>
        private sealed class MailSink : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port; Port reads it back after Start.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

            public MailSink()
            {
                _listener.Start();
                // A background thread, so a sink still blocked in Accept does not keep the test
                // run alive.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            public BlockingCollection<string> Messages { get; } = new BlockingCollection<string>();

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        using (var client = _listener.AcceptTcpClient())
                        using (var reader = new StreamReader(client.GetStream()))
                        using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                        {
                            writer.WriteLine("220 sink");
                            // Every command line is answered with 250, and the loop ends at QUIT
                            // or when the client closes.
                            for (var line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
                            {
                                if (line.StartsWith("DATA"))
                                {
                                    writer.WriteLine("354 go on");
                                    var message = new MemoryStream();
                                    // The message ends at a line holding only a dot.
                                    for (var data = reader.ReadLine(); data != "."; data = reader.ReadLine())
                                    {
                                        var bytes = Encoding.UTF8.GetBytes(data + "\r\n");
                                        message.Write(bytes, 0, bytes.Length);
                                    }
                                    message.Position = 0;
                                    // The message is stored before its 250 is written, so it is in
                                    // Messages once the site's send completes.
                                    Messages.Add(MimeKit.MimeMessage.Load(message).TextBody);
                                }
                                // After DATA this 250 answers the closing dot.
                                writer.WriteLine("250 ok");
                            }
                            writer.WriteLine("221 bye");
                        }
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }

            public void Dispose()
            {
                _listener.Stop();
            }
        }

        /// <summary>A RADIUS server on loopback (RFC 2865): Access-Accept when the PAP password is the expected one, else Access-Reject.</summary>
        private sealed class RadiusServer : IDisposable
        {
            public const string Secret = "shared-secret";

            private readonly UdpClient _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            private readonly string _password;

            public RadiusServer(string password)
            {
                _password = password;
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port => ((IPEndPoint)_udp.Client.LocalEndPoint).Port;

            public string LastUserName { get; private set; }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        var client = new IPEndPoint(IPAddress.Any, 0);
                        var request = _udp.Receive(ref client);
                        var authenticator = request.Skip(4).Take(16).ToArray();
                        byte[] password = new byte[16];
                        // Attributes start after the 4-byte header and the 16-byte authenticator,
                        // and run up to the packet's length in bytes 2 and 3. Each attribute is a
                        // type byte and a length byte counting its own 2-byte header, then the
                        // value.
                        for (var i = 20; i < (request[2] << 8 | request[3]); i += request[i + 1])
                        {
                            var value = request.Skip(i + 2).Take(request[i + 1] - 2).ToArray();
                            // Type 1 is User-Name.
                            if (request[i] == 1)
                                LastUserName = Encoding.ASCII.GetString(value);
                            // Type 2 is User-Password, hidden by XOR with MD5(secret + request
                            // authenticator). Only the first 16-byte block is decoded.
                            if (request[i] == 2)
                                password = value.Take(16).Select((b, j) => (byte)(b ^ Md5(Encoding.UTF8.GetBytes(Secret), authenticator)[j])).ToArray();
                        }
                        // The padded password is compared to the expected one with zero bytes up
                        // to 16, so the expected password must be at most 16 ASCII characters.
                        var expected = Encoding.ASCII.GetBytes(_password).Concat(new byte[16 - _password.Length]);
                        // Code 2 is Access-Accept and 3 is Access-Reject. The request's identifier
                        // is echoed, and the length is 20 because there are no attributes.
                        var answer = new byte[] { (byte)(password.SequenceEqual(expected) ? 2 : 3), request[1], 0, 20 }.Concat(new byte[16]).ToArray();
                        // The response authenticator is MD5 of code, identifier and length, then
                        // the request authenticator, then the secret, written over the 16 zero
                        // bytes.
                        Array.Copy(Md5(answer.Take(4).ToArray(), authenticator, Encoding.UTF8.GetBytes(Secret)), 0, answer, 4, 16);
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

            private static byte[] Md5(params byte[][] parts)
            {
                using (var md5 = MD5.Create())
                    return md5.ComputeHash(parts.SelectMany(x => x).ToArray());
            }

            public void Dispose()
            {
                // Closing the socket makes the blocked Receive throw, which ends the thread.
                _udp.Close();
            }
        }
    }
}
