using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using SelviTia.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pleasant.Users.Tests
{
    public class UsersStructure : ModelDatabaseStructure
    {
        public override long Version { get { return 1; } }
        public override long MinCompatibleVersion { get { return 1; } }
        public override ModelInformation GetModelInformation()
        {
            return new ModelInformation(UsersModelHelper.GetTypes(), new Type[0], UsersModelHelper.GetConcreteTypeMap(), new RelationInfo[0]);
        }
    }

    public class UsersTests
    {
        /// <summary>
        /// Runs once, before the first test, so the container is initialized a single time.
        /// </summary>
        static UsersTests()
        {
            typeof(User).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        /// <summary>An engine on a new PostgreSQL database (MELVETEC_TEST_POSTGRESQL names a role that may create one).</summary>
        private static DatabaseEngine NewEngine()
        {
            // The same server default as the templating tests. The role must be allowed to create
            // databases.
            var server = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
                ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";
            var name = "users_" + Guid.NewGuid().ToString("N");
            // With pooling off, disposing the admin connection really closes it.
            using (var admin = Database.Create("PostgreSQL", server + ";Pooling=false"))
                admin.CreateDatabase(name);
            var connection = new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(server, "Database", name) + ";Pooling=false");
            var engine = new DatabaseEngine(c => c.ConnectTo(connection).WithModelAndStructure(new UsersStructure()).AsDefaultEngine());
            engine.Initialize();
            return engine;
        }

        [Fact]
        public void The_master_user_signs_in_with_its_hashed_password_and_holds_its_role_s_permissions()
        {
            using (NewEngine())
            {
                // A new database starts with no users.
                Assert.False(UserBase.AnyUsersExist());
                // The checks below show that the master user is named admin with password admin.
                UserBase.CreateMasterUser("Administrators", Permissions.List);
                Assert.True(UserBase.AnyUsersExist());

                // A wrong password and an unknown name both give null, not an exception.
                Assert.Null(UserBase.FindOne("admin", "wrong"));
                Assert.Null(UserBase.FindOne("nobody", "admin"));
                // As in a request, an outer scope keeps the session open for the roles.
                using (new DataScope(RepoSource.New()))
                {
                    // The username matches regardless of case.
                    var admin = UserBase.FindOne("ADMIN", "admin");
                    // Only a hash is stored, never the password itself.
                    Assert.NotEqual("admin", admin.Password);
                    Assert.True(admin.HasPermission(Permissions.AdministerUsers));
                    Assert.Equal("Administrators", admin.DirectRoles.Single().Name);
                    // Inside one scope, the user reached through its role is the same instance.
                    Assert.Same(admin, admin.DirectRoles.Single().Users.Single());
                }
            }
        }

        [Fact]
        public void Permissions_of_child_roles_count_cycles_end_and_passwords_are_checked_against_the_hash()
        {
            using (NewEngine())
            using (var scope = new DataScope(RepoSource.New()))
            {
                var user = scope.Repository.New<IUser>();
                user.Username = "ann";
                user.SetPassword("s3cret");
                Assert.True(user.CheckPassword("s3cret"));
                // The password check is case-sensitive.
                Assert.False(user.CheckPassword("S3cret"));

                var parent = scope.Repository.New<IRole>();
                parent.Name = "Staff";
                var child = scope.Repository.New<IRole>();
                child.Name = "Managers";
                var permission = scope.Repository.New<IAssignedPermission>();
                permission.Identifier = Permissions.AdministerUsersIdentifier;
                child.AssignedPermissions.Add(permission);
                parent.ChildRoles.Add(child);
                // Staff and Managers now contain each other. Permission checks and Roles must stop
                // at the cycle.
                child.ChildRoles.Add(parent);
                // The role is not assigned yet, so the permission is not held.
                Assert.False(user.HasPermission(Permissions.AdministerUsers));
                user.DirectRoles.Add(parent);
                // An identifier works here in place of the permission object.
                Assert.True(user.HasPermission(Permissions.AdministerUsersIdentifier));
                // Direct roles come first, then child roles, each listed once despite the cycle.
                Assert.Equal(new[] { "Staff", "Managers" }, user.Roles.Select(r => r.Name));

                scope.Repository.Save(parent);
                scope.Repository.Save(child);
                scope.Repository.SaveAndFlush(user);
            }
        }
    }
}
