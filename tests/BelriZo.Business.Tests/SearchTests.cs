using System;
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class SearchTests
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
        public void A_search_finds_the_entries_and_folders_the_user_may_see_by_name_user_name_or_address()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                BusinessSetup.AddUser("bob");
                var admin = BusinessSetup.ContextOf("admin");
                var folderId = Business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Web servers", ParentId = RootId() });
                Business.CreateCredential(admin, new Credential { Name = "Intranet", Username = "webmaster", Url = "https://intra.example", CredentialGroupId = folderId });
                Business.CreateCredential(admin, new Credential { Name = "Printer", Username = "lp", CredentialGroupId = folderId });

                // The match ignores case: "WEBMASTER" finds the user name "webmaster".
                Assert.Equal(new[] { "Intranet" }, Business.FindCredentials(admin, "WEBMASTER").Select(r => r.Name));
                // The address field is searched too.
                Assert.Equal(new[] { "Intranet" }, Business.FindCredentials(admin, "intra.example").Select(r => r.Name));
                // "n" occurs in both "Intranet" and "Printer", so both entries are found.
                Assert.Equal(2, Business.FindCredentials(admin, "n").Count);
                // Folder search is separate from entry search and also ignores case.
                Assert.Equal(folderId, Business.FindCredentialGroups(admin, "web").Single().Id);

                var bob = BusinessSetup.ContextOf("bob");
                // bob has no access row, so he finds neither the entry nor the folder, even when
                // the name matches exactly.
                Assert.Empty(Business.FindCredentials(bob, "Intranet"));
                Assert.Empty(Business.FindCredentialGroups(bob, "web"));
            }
        }
    }
}
