using System;
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class HistoryTests
    {
        /// <summary>
        /// Resolved on each use, from whatever container is current.
        /// </summary>
        private static IBelriZoBusinessLayer Business => Pleasant.DependencyInjection.Service.Get<IBelriZoBusinessLayer>();

        [Fact]
        public void Each_change_of_an_entry_is_kept_in_its_history_and_an_earlier_revision_is_restored()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                var admin = BusinessSetup.ContextOf("admin");
                // As the site does for each request, the acting user's context is the ambient one, which the
                // revision listener records with each revision.
                Pleasant.DependencyInjection.Service.Get<AmbientBelriZoDataContextProvider>().SetContext(admin);
                Guid rootId;
                using (var scope = new DataScope(RepoSource.New()))
                {
                    rootId = scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null).Id;
                }
                var entryId = Business.CreateCredential(admin, new Credential { Name = "Router", Username = "root", Password = "first", CredentialGroupId = rootId });
                var entry = Business.ReadCredential(admin, entryId);
                entry.Password = "second";
                entry.Username = "admin";
                Business.UpdateCredential(admin, entry);

                var history = Business.ReadCredentialHistory(admin, entryId);
                // Two revisions: the creation and the update.
                Assert.Equal(2, history.Count);
                // The lowest revision number is the creation, with the first user name and
                // password.
                var first = history.OrderBy(h => h.RevisionNumber).First();
                Assert.Equal("root", first.Username);
                Assert.Equal("admin", first.RevisionUser);
                Assert.Equal("first", Business.ReadHistoricalCredentialPassword(admin, entryId, first.RevisionNumber));

                // The restore adds a new revision and keeps the old ones, which is why the count
                // below is 3.
                Business.RestoreHistoricalCredential(admin, entryId, first.RevisionNumber);
                Assert.Equal("root", Business.ReadCredential(admin, entryId).Username);
                Assert.Equal("first", Business.ReadCredentialPassword(admin, entryId));
                Assert.Equal(3, Business.ReadCredentialHistory(admin, entryId).Count);
            }
        }
    }
}
