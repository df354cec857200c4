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

        /// <summary>An access row giving the user of that name the permission set on the folder or entry.</summary>
        private static void AddAccessRow(string userName, Guid credentialObjectId, Guid permissionSetId)
        {
            // The row is written straight to the repository, without the business layer's grant
            // checks. It is flushed and completed before the scope is disposed, so the calls that
            // follow see it.
            using (var scope = new TransactionDataScope(RepoSource.New()))
            {
                var row = scope.Repository.New<IAccessRow>();
                // Single throws unless exactly one user has that name.
                row.User = scope.Repository.Linq<IUser>().Single(u => u.UserName == userName);
                row.PermissionSet = scope.Repository.Single<IPermissionSet>(permissionSetId);
                row.CredentialObject = scope.Repository.Single<ICredentialObject>(credentialObjectId);
                scope.Repository.Save(row);
                scope.FlushAndComplete();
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
                // The password is read with its own call; the entry read above does not give it
                // back.
                Assert.Equal("s3cret", Business.ReadCredentialPassword(admin, entryId));
                entry.Username = "mailadmin";
                // One update changes both the user name and the password.
                entry.Password = "n3w";
                Business.UpdateCredential(admin, entry);
                Assert.Equal("mailadmin", Business.ReadCredential(admin, entryId).Username);
                Assert.Equal("n3w", Business.ReadCredentialPassword(admin, entryId));

                // bob has no access row on the folder or the entry, so reading, creating, and
                // deleting are all refused.
                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.ReadCredential(bob, entryId));
                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.ReadCredentialPassword(bob, entryId));
                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.CreateCredential(bob, new Credential { Name = "Mine", CredentialGroupId = folderId }));
                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.DeleteCredential(bob, entryId));

                Business.DeleteCredential(admin, entryId);
                // A deleted entry is reported as an invalid argument, even to the admin.
                Assert.Throws<BLFaultExceptionInvalidArgument>(() => Business.ReadCredential(admin, entryId));
                Business.DeleteCredentialGroup(admin, folderId);
                // After deletion the folder is no longer found by search.
                Assert.Empty(Business.FindCredentialGroups(admin, "Servers"));
            }
        }

        /// <summary>
        /// A user's copy of a folder holds what the user may see there: a subfolder hidden from it (inheritance
        /// blocked) is left out, unless it holds an entry the user may see.
        /// </summary>
        [Fact]
        public void A_duplicated_folder_leaves_out_a_subfolder_hidden_from_the_user()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                BusinessSetup.AddUser("bob");
                var admin = BusinessSetup.ContextOf("admin");
                var rootId = RootId();
                var teamId = Business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Team", ParentId = rootId });
                Business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Notes", ParentId = teamId });
                var secretId = Business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Secret", ParentId = teamId });
                var sharedId = Business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Shared", ParentId = teamId });
                var entryId = Business.CreateCredential(admin, new Credential { Name = "Wiki", CredentialGroupId = sharedId });
                // bob has full access from the root down and on the entry in Shared; Secret and Shared block what
                // comes from above.
                AddAccessRow("bob", rootId, DatabaseInitializer.DefaultPermSetFull);
                AddAccessRow("bob", entryId, DatabaseInitializer.DefaultPermSetFull);
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    // Blocking inheritance cuts Secret and Shared off from bob's row on the root.
                    // Shared still holds Wiki, which bob may see; Secret holds nothing he may see.
                    scope.Repository.Single<ICredentialGroup>(secretId).PermissionInheritanceBlocked = true;
                    scope.Repository.Single<ICredentialGroup>(sharedId).PermissionInheritanceBlocked = true;
                    scope.FlushAndComplete();
                }

                // The folder is duplicated in bob's context, so his view decides what is copied.
                var copyId = Business.DuplicateCredentialGroup(BusinessSetup.ContextOf("bob"), teamId).Level.Id;
                using (var scope = new DataScope(RepoSource.New()))
                {
                    // Each copy is named after its original, with the copy indicator added.
                    Assert.Equal(new[] { "Notes", "Shared" }.Select(n => n + " - " + BelriZo.Localization.BelriZo_Website_Resources.CopyIndicator),
                        scope.Repository.Linq<ICredentialGroup>().Where(g => g.Parent.Id == copyId).Select(g => g.Name).ToList().OrderBy(n => n));
                }
            }
        }

        /// <summary>
        /// A user who may move and view entries (but grant nothing) moves an entry into a folder where another user
        /// may read: the move gives that user no right the mover lacks, so it is allowed.
        /// </summary>
        [Fact]
        public void An_entry_moves_into_a_folder_where_another_user_may_read_it()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                BusinessSetup.AddUser("bob");
                BusinessSetup.AddUser("carol");
                var admin = BusinessSetup.ContextOf("admin");
                var fromId = Business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Drafts", ParentId = RootId() });
                var toId = Business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Team", ParentId = RootId() });
                var entryId = Business.CreateCredential(admin, new Credential { Name = "Wiki", CredentialGroupId = fromId });
                // Full access from the root lets bob move the entry.
                AddAccessRow("bob", RootId(), DatabaseInitializer.DefaultPermSetFull);
                // carol may only read in Team. The move must not hand her anything bob lacks.
                AddAccessRow("carol", toId, DatabaseInitializer.DefaultPermSetRead);

                var bob = BusinessSetup.ContextOf("bob");
                var entry = Business.ReadCredential(bob, entryId);
                // Changing the folder id is what moves the entry.
                entry.CredentialGroupId = toId;
                Business.UpdateCredential(bob, entry);
                // Checked as the admin, to see where the entry now lives.
                Assert.Equal(toId, Business.ReadCredential(admin, entryId).CredentialGroupId);
            }
        }

        /// <summary>An entry's user field and application field of the same name are kept apart, at creation and update.</summary>
        [Fact]
        public void A_user_field_and_an_application_field_of_the_same_name_are_both_kept()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                var admin = BusinessSetup.ContextOf("admin");
                var entry = new Credential { Name = "Router", CredentialGroupId = RootId() };
                // The user field and the application field share the name "Port" and differ in
                // value.
                entry.CustomUserFields.Add(new CustomField { Name = "Port", Value = "22", FieldType = CustomFieldType.CustomUserField });
                entry.CustomApplicationFields.Add(new CustomField { Name = "Port", Value = "ssh", FieldType = CustomFieldType.CustomApplicationField });
                var entryId = Business.CreateCredential(admin, entry);

                entry = Business.ReadCredential(admin, entryId);
                entry.CustomUserFields.Single().Value = "2222";
                Business.UpdateCredential(admin, entry, null, true);
                entry = Business.ReadCredential(admin, entryId);
                // Updating the user field leaves the application field of the same name untouched.
                Assert.Equal("2222", entry.CustomUserFields.Single().Value);
                Assert.Equal("ssh", entry.CustomApplicationFields.Single().Value);
            }
        }

        /// <summary>An icon kept on the root (application field "CustomIcon:id") is not removed while an entry shows it.</summary>
        [Fact]
        public void An_icon_of_the_root_is_removed_only_when_no_entry_shows_it()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                var admin = BusinessSetup.ContextOf("admin");
                var icon = Guid.NewGuid();
                var root = Business.ReadCredentialGroup(admin, null, 0);
                // The icon is stored on the root under "CustomIcon:" plus its id.
                root.CustomApplicationFields.Add(new CustomField { Name = "CustomIcon:" + icon, Value = "iVBORw0KGgo=", FieldType = CustomFieldType.CustomApplicationField });
                Business.UpdateCredentialGroup(admin, root);
                var entry = new Credential { Name = "Router", CredentialGroupId = root.Id };
                // The entry refers to the icon by that id.
                entry.CustomApplicationFields.Add(new CustomField { Name = "CustomIconId", Value = icon.ToString(), FieldType = CustomFieldType.CustomApplicationField });
                var entryId = Business.CreateCredential(admin, entry);

                root = Business.ReadCredentialGroup(admin, null, 0);
                // The root is updated without the icon field.
                root.CustomApplicationFields = root.CustomApplicationFields.Where(f => f.Name != "CustomIcon:" + icon).ToList();
                // Refused while the entry still refers to the icon.
                Assert.Throws<BLFaultExceptionAccessDenied>(() => Business.UpdateCredentialGroup(admin, root));

                // Once the entry is deleted, the same update goes through.
                Business.DeleteCredential(admin, entryId);
                Business.UpdateCredentialGroup(admin, root);
                Assert.DoesNotContain(Business.ReadCredentialGroup(admin, null, 0).CustomApplicationFields, f => f.Name == "CustomIcon:" + icon);
            }
        }
    }
}
