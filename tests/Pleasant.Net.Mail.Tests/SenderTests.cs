using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Text;
using CommonServiceLocator;
using MimeKit;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.Net.Mail.Smtp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pleasant.Net.Mail.Tests
{
    /// <summary>The program's container, built once from the modules of the loaded assemblies.</summary>
    public static class Container
    {
        static Container()
        {
            // Touching the mail assembly's types loads it, so Initialize finds its modules among
            // the loaded assemblies.
            typeof(IPrimaryMailSender).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        public static T Get<T>() { return ServiceLocator.Current.GetInstance<T>(); }

        /// <summary>The account of the app-config setting, which points at the loopback server.</summary>
        public static ISmtpAccount Configured { get { return new AppPrimarySmtpAccountSource().Get(); } }
    }

    public class SenderTests
    {
        private class RecordingLogger : ISmtpMessageLogger
        {
            public readonly List<string> Events = new List<string>();
            public void SentMessage(ISmtpAccount account, MimeMessage message) { Events.Add("sent"); }
            public void FailedMessage(ISmtpAccount account, MimeMessage message, Exception exception) { Events.Add("failed"); }
            public void UnsentMessage(ISmtpAccount account, MimeMessage message, string reason) { Events.Add("unsent: " + reason); }
        }

        /// <summary>
        /// Host and port come from the configured account, so every send reaches the loopback
        /// server.
        /// </summary>
        private static SmtpAccount Account(bool useSsl = false, bool enabled = true, string from = "sender@mail.test")
        {
            var configured = Container.Configured;
            return new SmtpAccount { Enabled = enabled, Host = configured.Host, Port = configured.Port, UseSsl = useSsl, From = from };
        }

        [Fact]
        public void The_primary_sender_delivers_a_message_with_its_attachment_to_the_configured_server_without_StartTls()
        {
            // The server takes the configured port, so only one can exist at a time. This is why
            // the assembly turns off parallel test runs.
            using (var server = new LoopbackSmtpServer(Container.Configured.Port))
            using (var attachment = new MemoryStream(Encoding.ASCII.GetBytes("report body")))
            {
                // The attachment name carries a folder, but only the file name may reach the
                // message.
                Container.Get<IPrimaryMailSender>().SendMessage("to@mail.test", "Monthly report", "See attached.",
                    new[] { Tuple.Create((Stream)attachment, "dir/report.txt") });

                Assert.Contains("MAIL FROM:<sender@mail.test>", server.Commands);
                Assert.Contains("RCPT TO:<to@mail.test>", server.Commands);
                Assert.DoesNotContain(server.Commands, c => c.StartsWith("STARTTLS"));
                var data = server.Messages.Single();
                Assert.Contains("Subject: Monthly report", data);
                Assert.Contains("See attached.", data);
                Assert.Contains("filename=report.txt", data);
                // The attachment travels Base64-encoded, so the encoded form of its text must
                // appear in the data.
                Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("report body")), data);
            }
        }

        [Fact]
        public void UseSsl_asks_for_StartTls_and_a_server_without_it_fails_the_send_before_any_mail_command()
        {
            var logger = new RecordingLogger();
            var sender = new SmtpMailSender(Account(useSsl: true), new SmtpAccountValidator(), logger);
            using (var server = new LoopbackSmtpServer(Container.Configured.Port))
            {
                Assert.Throws<MailSenderException>(() => sender.SendMessage("to@mail.test", "s", "b"));
                // The sender connected once and gave up at the TLS step, before naming a sender.
                Assert.Equal(1, server.Connections);
                Assert.DoesNotContain(server.Commands, c => c.StartsWith("MAIL"));
            }
            // A failed send is logged only after the exception has reached the caller.
            Assert.Equal(new[] { "failed" }, logger.Events);
        }

        [Fact]
        public void A_disabled_account_is_logged_as_unsent_and_a_missing_From_fails_before_connecting()
        {
            var logger = new RecordingLogger();
            using (var server = new LoopbackSmtpServer(Container.Configured.Port))
            {
                // A disabled account throws nothing and opens no connection. It is only logged as
                // unsent.
                new SmtpMailSender(Account(enabled: false), new SmtpAccountValidator(), logger).SendMessage("to@mail.test", "s", "b");
                var ex = Assert.Throws<MailSenderException>(() =>
                    new SmtpMailSender(Account(from: null), new SmtpAccountValidator(), logger).SendMessage("to@mail.test", "s", "b"));
                // Validation failures travel in the exception's Data under "ValidationResults".
                // Here From is the only one.
                Assert.Equal("From", ((IEnumerable<ValidationResult>)ex.Data["ValidationResults"]).Single().MemberNames.Single());
                // Both checks run before any connection is made.
                Assert.Equal(0, server.Connections);
            }
            Assert.Equal(new[] { "unsent: Account disabled.", "failed" }, logger.Events);
        }

        [Fact]
        public void The_account_tester_sends_through_the_given_account_and_refuses_a_disabled_or_invalid_one()
        {
            var tester = Container.Get<ISmtpAccountTester>();
            using (var server = new LoopbackSmtpServer(Container.Configured.Port))
            {
                tester.Test(Account(), "admin@mail.test");
                Assert.Contains("Subject: Test Email", server.Messages.Single());

                Assert.Contains("Account disabled", Assert.Throws<MailSenderException>(() => tester.Test(Account(enabled: false), "admin@mail.test")).Message);
                var invalid = Account();
                // Port 0 is outside the valid range.
                invalid.Port = 0;
                var ex = Assert.Throws<MailSenderException>(() => tester.Test(invalid, "admin@mail.test"));
                Assert.Equal("Port", ((IEnumerable<ValidationResult>)ex.Data["ValidationResults"]).Single().MemberNames.Single());
                // Only the first test sent anything. The disabled and the invalid account were
                // refused before connecting.
                Assert.Equal(1, server.Connections);
            }
        }
    }

    public class ValidatorTests
    {
        private static string[] Invalid(SmtpAccount account)
        {
            return new SmtpAccountValidator().Validate(account).SelectMany(r => r.MemberNames).ToArray();
        }

        [Fact]
        public void Gmail_needs_port_587_ssl_and_credentials_and_other_hosts_a_port_in_range_and_a_password_with_a_username()
        {
            // The Gmail host is recognised after trimming and case folding, and it then needs port
            // 587, SSL and both credentials.
            Assert.Equal(new[] { "Port", "UseSsl", "Username", "Password" }, Invalid(new SmtpAccount { Enabled = true, Host = " SMTP.Gmail.com ", Port = 25 }));
            Assert.Empty(Invalid(SmtpAccount.Gmail("me@gmail.com", "secret")));
            // 70000 lies outside the port range, and a username needs a password to go with it.
            Assert.Equal(new[] { "Port", "Password" }, Invalid(new SmtpAccount { Enabled = true, Host = "mail.test", Port = 70000, Username = "me" }));
            // The host is missing and From is not an address.
            Assert.Equal(new[] { "Host", "From" }, Invalid(new SmtpAccount { Enabled = true, Port = 25, From = "not an address" }));
            // A disabled account is not validated at all.
            Assert.Empty(Invalid(new SmtpAccount { Enabled = false }));
        }
    }
}
