using System;
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class VaultTests
    {
        private static IBelriZoBusinessLayer Business => Pleasant.DependencyInjection.Service.Get<IBelriZoBusinessLayer>();

        private static Guid RootId()
        {
            using (var scope = new DataScope(RepoSource.New()))
            {
                return scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null).Id;
            }
        }

        [Fact]
        public void An_administrator_keeps_an_entry_and_a_folder_and_a_user_without_access_is_refused()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                BusinessSetup.AddUser("bob");
                var admin = BusinessSetup.ContextOf("admin");
                var bob = BusinessSetup.ContextOf("bob");

                var folderId = Business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Servers", ParentId = RootId() });
                var entryId = Business.CreateCredential(admin, new Credential { Name = "Mail", Username = "postmaster", Password = "s3cret", CredentialGroupId = folderId });

                var entry = Business.ReadCredential(admin, entryId);
                Assert.Equal("postmaster", entry.Username);
                Assert.Equal("s3cret", Business.ReadCredentialPassword(admin, entryId));
                entry.Username = "mailadmin";
                entry.Password = "n3w";
                Business.UpdateCredential(admin, entry);
                Assert.Equal("mailadmin", Business.ReadCredential(admin, entryId).Username);
                Assert.Equal("n3w", Business.ReadCredentialPassword(admin, entryId));

                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.ReadCredential(bob, entryId));
                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.ReadCredentialPassword(bob, entryId));
                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.CreateCredential(bob, new Credential { Name = "Mine", CredentialGroupId = folderId }));
                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.DeleteCredential(bob, entryId));

                Business.DeleteCredential(admin, entryId);
                Assert.Throws<BLFaultExceptionInvalidArgument>(() => Business.ReadCredential(admin, entryId));
                Business.DeleteCredentialGroup(admin, folderId);
                Assert.Empty(Business.FindCredentialGroups(admin, "Servers"));
            }
        }
    }
}
