using System;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.PasswordAutoChange;
using CredentialGroup = BelriZo.Business.CredentialGroup;
using CredentialHost = BelriZo.Business.PasswordAutoChange.CredentialHost;
using MelveTec;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Business.Tests
{
    /// <summary>Credential hosts scheduled on folders; the folders hold no entries, so no host is reached. Unlicensed, as a trial.</summary>
    public class PasswordAutoChangeTests
    {
        /// <summary>A run for one of a host's folders leaves the host scheduled on its other folder.</summary>
        [Fact]
        public void Changing_the_passwords_of_one_folder_keeps_the_hosts_other_schedules()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                var business = Service.Get<IBelriZoBusinessLayer>();
                var changer = Service.Get<IPasswordAutoChangeBusinessLayer>();
                var admin = BusinessSetup.ContextOf("admin");
                // Read with no id and level 0, the group whose Id parents both folders below; it
                // also owns the host, so the host may be selected on either folder.
                var root = business.ReadCredentialGroup(admin, null, 0).Id;
                var first = business.CreateCredentialGroup(admin, new CredentialGroup { Name = "First", ParentId = root });
                var second = business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Second", ParentId = root });
                // A six-field cron expression, seconds first: daily at 03:00. The test starts the
                // run itself and does not wait for the schedule.
                var host = changer.CreateCredentialHost(admin, new CredentialHost
                {
                    Name = "Loopback", HostType = CredentialHostType.Unix, IsEnabled = true, Schedule = "0 0 3 * * ?", OwnerCredentialGroupId = root,
                    UnixHostConfig = new PasswordChangerUnixHostConfig { Address = "127.0.0.1", Port = 22 },
                });
                // The same host is selected on two folders. The assertion checks that the first
                // folder's run leaves the second selection in place.
                changer.SelectCredentialHost(admin, host, first);
                changer.SelectCredentialHost(admin, host, second);

                changer.ChangePasswords(admin, host, first);

                using (var scope = new DataScope(RepoSource.New()))
                {
                    // Read from a fresh scope, so the stored row is checked and not the business
                    // layer's answer.
                    Assert.Equal(host, scope.Repository.Linq<ICredentialObject>().Single(o => o.Id == second).ScheduledCredentialHost?.Id);
                }
            }
        }

        /// <summary>A host owned by one folder is not offered to its sibling, and cannot be selected there either.</summary>
        [Fact]
        public void A_host_owned_by_another_folder_cannot_be_selected()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                var business = Service.Get<IBelriZoBusinessLayer>();
                var changer = Service.Get<IPasswordAutoChangeBusinessLayer>();
                var admin = BusinessSetup.ContextOf("admin");
                var root = business.ReadCredentialGroup(admin, null, 0).Id;
                // Two siblings under the root. Only the first owns the host.
                var owner = business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Owner", ParentId = root });
                var other = business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Other", ParentId = root });
                var host = changer.CreateCredentialHost(admin, new CredentialHost
                {
                    Name = "Loopback", HostType = CredentialHostType.Unix, IsEnabled = true, Schedule = "0 0 3 * * ?", OwnerCredentialGroupId = owner,
                    UnixHostConfig = new PasswordChangerUnixHostConfig { Address = "127.0.0.1", Port = 22 },
                });

                // The lookup offers the sibling nothing.
                Assert.Empty(changer.ReadCredentialHostsByCredentialObject(admin, other));
                // Selecting the host anyway is refused as an invalid argument. The admin holds
                // every right, so this refusal comes from ownership and not from access.
                Assert.Throws<BLFaultExceptionInvalidArgument>(() => changer.SelectCredentialHost(admin, host, other));
            }
        }
    }
}
