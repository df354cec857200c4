using System;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using BelriZo.Business.Data;
using BelriZo.Business.PasswordAutoChange;
using CredentialHost = BelriZo.Business.PasswordAutoChange.CredentialHost;
using BelriZo.Licensing.Segments;
using BelriZo.Tests;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Localization;
using MelveTec;
using Pleasant.Activation;
using Pleasant.DependencyInjection;
using Pleasant.Licensing;
using Pleasant.Licensing.Data;
using Xunit;

namespace BelriZo.Business.Tests
{
    /// <summary>An OpenLDAP directory (a slapd of the test's own) as the program's directory code reaches it.</summary>
    public class DirectoryTests
    {
        /// <summary>
        /// As the Directories page creates one: the connection type's defaults, the form's fields, saved by the
        /// directory manager for the signed-in administrator (their principal and data context, as the site's request
        /// filters set them).
        /// </summary>
        private static Guid SaveDirectory(Slapd slapd, string name, string bindPassword)
        {
            Service.Get<AmbientBelriZoDataContextProvider>().SetContext(BusinessSetup.ContextOf("admin"));
            using (var scope = new TransactionDataScope(RepoSource.New()))
            {
                var admin = scope.Repository.Linq<IUser>().Single(u => u.UserName == "admin");
                Thread.CurrentPrincipal = new ClaimsPrincipal(Service.Get<IClaimsIdentityFactory>().Build(admin, "Test"));
                var directory = Service.Get<IDirectoryConnectionFactory>().CreatDefaultUserDirectory("OpenLdap");
                directory.Name = name;
                directory.Alias = name.ToLowerInvariant();
                directory.Host = "127.0.0.1";
                directory.Port = slapd.Port;
                directory.UseSSL = false;
                directory.Username = Slapd.Admin;
                directory.PlainTextPassword = bindPassword;
                Service.Get<IDirectoryManager>().Save(directory);
                scope.FlushAndComplete();
                return directory.Id;
            }
        }

        /// <summary>
        /// Listing a directory's users (as the reconnect and import pages do) binds with the directory's own account:
        /// its users come back with the right password (the base found from the server's naming context), a wrong one
        /// is refused. Unlicensed, as a trial.
        /// </summary>
        [Fact]
        public void A_directory_lists_its_users_with_the_right_bind_password_and_refuses_a_wrong_one()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            using (var slapd = new Slapd())
            {
                var right = SaveDirectory(slapd, "Example", Slapd.AdminPassword);
                var wrong = SaveDirectory(slapd, "Wrong", "not-the-password");
                var manager = Service.Get<IDirectoryManager>();
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var users = manager.ListUsers(scope.Repository.Single<IUserDirectory>(right), null, null);
                    Assert.Equal(new[] { "alice@example.test", "bob@example.test" }, users.Select(u => u.Email).OrderBy(e => e));
                    Assert.Equal(slapd.EntryUuid(Slapd.Dn("alice")), users.Single(u => u.UserName == "alice").UniqueDirectoryId);
                    var refused = Assert.Throws<IdentityOperationException>(() => manager.ListUsers(scope.Repository.Single<IUserDirectory>(wrong), null, null));
                    Assert.Equal(string.Format(BeltaTor_Resources.UnableToBindTo, "Wrong"), refused.Message);
                }
            }
        }

        /// <summary>
        /// A user's name with an empty password is no sign of that user: the server would take it as an unauthenticated
        /// bind, so the bind is refused as a wrong password is.
        /// </summary>
        [Fact]
        public void A_directory_refuses_a_bind_with_a_user_name_and_an_empty_password()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            using (var slapd = new Slapd())
            {
                var id = SaveDirectory(slapd, "Example", Slapd.AdminPassword);
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var refused = Assert.Throws<IdentityOperationException>(() => Service.Get<IDirectoryManager>().ListUsers(
                        scope.Repository.Single<IUserDirectory>(id), new DirectoryCredentials(Slapd.Dn("alice"), ""), null));
                    Assert.Equal(string.Format(BeltaTor_Resources.UnableToBindTo, "Example"), refused.Message);
                }
            }
        }

        /// <summary>
        /// Licensed: the directory's group and users are imported, and the Directories page's sync (users with their
        /// groups, then roles) gives each user the group's role.
        /// </summary>
        [Fact]
        public void Licensed_a_sync_brings_in_the_directory_users_and_group_with_its_members()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            using (var slapd = new Slapd())
            using (new TestLicence())
            {
                var id = SaveDirectory(slapd, "Example", Slapd.AdminPassword);
                var manager = Service.Get<IDirectoryManager>();
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    var directory = scope.Repository.Single<IUserDirectory>(id);
                    var group = manager.ListGroups(directory, null, null).Single();
                    Assert.True(manager.ImportGroups(directory, null, new[] { group.UniqueDirectoryId }).Single().Succeeded);
                    var users = manager.ListUsers(directory, null, null).Select(u => u.UniqueDirectoryId).ToList();
                    Assert.All(manager.ImportUsers(directory, null, users), result => Assert.True(result.Succeeded));
                    scope.FlushAndComplete();
                }
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    var directory = scope.Repository.Single<IUserDirectory>(id);
                    Assert.Equal(2, manager.SyncUsers(directory, null, true, true).Count(result => result.Succeeded));
                    manager.SyncRoles(directory, null);
                    scope.FlushAndComplete();
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var role = scope.Repository.Linq<IRole>().Single(r => r.Directory != null);
                    Assert.Equal("staff", role.Name);
                    var members = scope.Repository.Linq<IUser>().ToList().Where(u => u.DirectRoles.Contains(role));
                    Assert.Equal(new[] { "alice", "bob" }, members.Select(u => u.UserName).OrderBy(n => n));
                }
            }
        }

        /// <summary>
        /// Licensed: an entry holding a directory user's name, password and distinguished name, scheduled on an
        /// OpenLDAP credential host, gets a new password that the directory then takes, and the old one no longer.
        /// </summary>
        [Fact]
        public void Licensed_the_directory_password_changer_gives_the_user_a_new_password_to_bind_with()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            using (var slapd = new Slapd())
            using (new TestLicence())
            {
                var business = Service.Get<IBelriZoBusinessLayer>();
                var changer = Service.Get<IPasswordAutoChangeBusinessLayer>();
                var admin = BusinessSetup.ContextOf("admin");
                var root = business.ReadCredentialGroup(admin, null, 0).Id;
                var entry = business.CreateCredential(admin, new Credential { Name = "Alice", Username = "alice", Password = "alice-pw", DirectoryDistinguishedName = Slapd.Dn("alice"), CredentialGroupId = root });
                var host = changer.CreateCredentialHost(admin, new CredentialHost
                {
                    Name = "Example", HostType = CredentialHostType.OpenLDAP, IsEnabled = true, Schedule = "0 0 3 * * ?", OwnerCredentialGroupId = root,
                    LdapHostConfig = new PasswordChangerDirectoryHostConfig { Address = "127.0.0.1", Port = slapd.Port, Alias = "example", HostType = CredentialHostType.OpenLDAP, AuthType = DirectoryAuthType.Basic },
                });
                changer.SelectCredentialHost(admin, host, entry);
                changer.ChangePasswords(admin, host, entry, true);

                var password = business.ReadCredentialPassword(admin, entry);
                Assert.NotEqual("alice-pw", password);
                Assert.True(slapd.CanBind(Slapd.Dn("alice"), password));
                Assert.False(slapd.CanBind(Slapd.Dn("alice"), "alice-pw"));
            }
        }

        /// <summary>
        /// Licensed: the sync of a reset user from its directory entry (the Reset Users page's "sync") refuses a
        /// username another reset user holds, takes it once that one is gone, and syncs again unchanged.
        /// </summary>
        [Fact]
        public void Licensed_a_reset_user_sync_refuses_a_username_another_reset_user_holds()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            using (var slapd = new Slapd())
            using (new TestLicence())
            {
                var id = SaveDirectory(slapd, "Example", Slapd.AdminPassword);
                Guid syncedId, otherId;
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    // alice's reset account, stored under an older name, and another reset user who has her name now.
                    var synced = scope.Repository.New<IResetUser>();
                    synced.Directory = scope.Repository.Single<IUserDirectory>(id);
                    synced.UserName = "alice.old";
                    synced.Info.UniqueDirectoryId = slapd.EntryUuid(Slapd.Dn("alice"));
                    scope.Repository.Save(synced);
                    var other = scope.Repository.New<IResetUser>();
                    other.UserName = "alice";
                    scope.Repository.Save(other);
                    scope.FlushAndComplete();
                    syncedId = synced.Id;
                    otherId = other.Id;
                }
                var manager = (BelriZoDirectoryManager)Service.Get<IDirectoryManager>();
                var configuration = Service.Get<IIdentityConfigurationSource>().Build();
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    Assert.Throws<IdentityValidationException>(() => manager.SyncResetUser(scope.Repository.Single<IResetUser>(syncedId), null, configuration));
                }
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    scope.Repository.Delete(scope.Repository.Single<IResetUser>(otherId));
                    scope.FlushAndComplete();
                }
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    manager.SyncResetUser(scope.Repository.Single<IResetUser>(syncedId), null, configuration);
                    scope.FlushAndComplete();
                }
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    var synced = scope.Repository.Single<IResetUser>(syncedId);
                    Assert.Equal("alice", synced.UserName);
                    manager.SyncResetUser(synced, null, configuration);
                }
            }
        }

        /// <summary>
        /// Licensed: the self-serve reset of a reset user named by name@alias sets that user's password in its
        /// directory, though a local user of the same name exists, whose password stays.
        /// </summary>
        [Fact]
        public void Licensed_a_reset_by_name_at_alias_sets_the_directory_password_not_the_local_namesakes()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            using (var slapd = new Slapd())
            using (new TestLicence())
            {
                var id = SaveDirectory(slapd, "Example", Slapd.AdminPassword);
                BusinessSetup.AddUser("alice");
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    var resetUser = scope.Repository.New<IResetUser>();
                    resetUser.Directory = scope.Repository.Single<IUserDirectory>(id);
                    resetUser.UserName = "alice";
                    resetUser.Info.UniqueDirectoryId = slapd.EntryUuid(Slapd.Dn("alice"));
                    scope.Repository.Save(resetUser);
                    scope.FlushAndComplete();
                }
                Service.Get<SelfServePasswordReset.ISelfServeResetBusinessLayer>().ResetUserPassword(BusinessSetup.ContextOf("alice"), "alice@example", "Reset-Pass2");

                Assert.True(slapd.CanBind(Slapd.Dn("alice"), "Reset-Pass2"));
                using (var scope = new DataScope(RepoSource.New()))
                {
                    Assert.True(scope.Repository.Linq<IUser>().Single(u => u.UserName == "alice").VerifyLocalPassword("alice"));
                }
            }
        }

        /// <summary>
        /// The licence a test sets by its own call: a valid lease with the directory and password changer features,
        /// until disposed, when the program's activation manager (no lease: unregistered) is back.
        /// </summary>
        private sealed class TestLicence : ActivationManager, IDisposable
        {
            public TestLicence()
                : base(Service.Get<IActivationRequestPlugin>(), Service.Get<IActivationStore>(), Service.Get<IActivationClient>(), Service.Get<IProduct>(), null)
            {
                PasswordServerActivation.Initialize(this);
            }

            public override ActivationStatus Status => ActivationStatus.Valid;

            public override DataBlock LeaseData
            {
                get
                {
                    var lease = new DataBlock();
                    lease.Segment<Features>().GeneralAD = true;
                    lease.Segment<Features>().PasswordAutoChanger = true;
                    return lease;
                }
            }

            public void Dispose()
            {
                PasswordServerActivation.Initialize(Service.Get<ActivationManager>());
            }
        }
    }
}
