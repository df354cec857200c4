using System;
using BelriZo.Business.PasswordAutoChange;
using CredentialHost = BelriZo.Business.PasswordAutoChange.CredentialHost;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Business.Tests
{
    /// <summary>An ordinary Unix account on an OpenSSH server (an sshd of the test's own) as the password changer reaches it.</summary>
    public class UnixTests
    {
        /// <summary>
        /// An entry holding the account's name and password, scheduled on a Unix credential host: the host's scheduled
        /// run (its processor) gives it a new password that the account then logs in with, and the old one no longer.
        /// The account's login banner is on. Unlicensed, as a trial.
        /// </summary>
        [Fact]
        public void A_scheduled_run_gives_the_unix_account_a_new_password_to_log_in_with()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            using (var sshd = new Sshd("Old-pass1"))
            {
                var business = Service.Get<IBelriZoBusinessLayer>();
                var changer = Service.Get<IPasswordAutoChangeBusinessLayer>();
                var admin = BusinessSetup.ContextOf("admin");
                var root = business.ReadCredentialGroup(admin, null, 0).Id;
                var entry = business.CreateCredential(admin, new Credential { Name = "Account", Username = sshd.UserName, Password = "Old-pass1", CredentialGroupId = root });
                var host = changer.CreateCredentialHost(admin, new CredentialHost
                {
                    Name = "Loopback", HostType = CredentialHostType.Unix, IsEnabled = true, Schedule = "0 0 3 * * ?", OwnerCredentialGroupId = root,
                    UnixHostConfig = new PasswordChangerUnixHostConfig { Address = "127.0.0.1", Port = sshd.Port },
                });
                changer.SelectCredentialHost(admin, host, entry);
                new PasswordAutoChangeProcessor(new Lazy<IPasswordAutoChangeBusinessLayer>(() => changer))
                    .Execute(new PasswordAutoChangeProcessorParameters { CredentialHostId = host }, null);

                var password = business.ReadCredentialPassword(admin, entry);
                Assert.NotEqual("Old-pass1", password);
                Assert.True(sshd.CanLogIn(password));
                Assert.False(sshd.CanLogIn("Old-pass1"));
            }
        }
    }
}
