/*
 * Seeds an empty identity store with a default policy, an admin role, an admin user in that role,
 * and an options record that points at the default policy. Initialize checks each entity type on
 * its own and seeds only the types that have no rows yet, flushing after each step. The order
 * matters: the user step finds the admin role by name, and the options step finds the default
 * policy by name. Either step throws InvalidOperationException when that lookup fails, for example
 * when roles already existed but none has the admin role name. Subclasses can override the names,
 * the admin permissions or whole steps.
 */
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeltaTor
{
    public class IdentityInitializer<TOptions> : IIdentityInitializer
        where TOptions : class, BeltaTor.Model.IUserOptions
    {
        public IdentityInitializer(IEnumerable<IPermissionList> allPermissions)
        {
            // Flattens every injected permission list into one list. A null argument gives an
            // empty set, so the admin role is then created with no permissions.
            AllPermissions = allPermissions?.SelectMany(p => p)?.ToList() ?? Enumerable.Empty<Permission>();
        }

        protected virtual string DefaultPolicyName
        {
            get { return "Default Policy"; }
        }

        protected virtual string AdminRoleName
        {
            get { return "Administration"; }
        }

        /// <summary>
        /// Defaults to every injected permission. Override it to give the seeded admin role a
        /// narrower set.
        /// </summary>
        protected virtual IEnumerable<Permission> AdminRolePermissions
        {
            get { return AllPermissions; }
        }

        protected virtual string AdminUserName
        {
            get { return "admin"; }
        }

        protected virtual string AdminDisplayName
        {
            get { return "Administrator"; }
        }

        protected IEnumerable<Permission> AllPermissions { get; }

        public void Initialize(DataRepository repo)
        {
            if (!repo.Any<BeltaTor.Model.IUserPolicy>())
            {
                InitializePolicies(repo);
                // The flush comes before the role and user steps, so their later queries through
                // repo.Linq can see the rows just saved.
                repo.Flush();
            }

            if (!repo.Any<BeltaTor.Model.IRole>())
            {
                InitializeRoles(repo);
                repo.Flush();
            }

            if (!repo.Any<BeltaTor.Model.IUser>())
            {
                InitializeUsers(repo);
                repo.Flush();
            }

            if (!repo.Any<TOptions>())
            {
                var options = repo.New<TOptions>();
                InitializeOptions(repo, options);
                // The options record is stored under the fixed id UserOptionsId instead of a
                // generated one.
                repo.CreateAndFlush(options, BeltaTor.Model.IdentityModel.UserOptionsId);
            }
        }

        protected virtual void InitializePolicies(DataRepository repo)
        {
            var defaultPolicy = repo.New<BeltaTor.Model.IUserPolicy>();
            defaultPolicy.Name = DefaultPolicyName;
            repo.Save(defaultPolicy);
        }

        protected virtual void InitializeRoles(DataRepository repo)
        {
            var adminRole = repo.New<BeltaTor.Model.IRole>();
            adminRole.Name = AdminRoleName;
            AdminRolePermissions.ForEach(p => adminRole.AddPermission(p));
            repo.Save(adminRole);
        }

        protected virtual void InitializeUsers(DataRepository repo)
        {
            var adminUser = repo.New<BeltaTor.Model.IUser>();
            adminUser.UserName = AdminUserName;
            adminUser.DisplayName = AdminDisplayName;
            adminUser.SetLocalPassword(AdminUserName);
            adminUser.Info.RegistrationConfirmed = true;

            // SingleOrDefault throws if more than one role has this name. It returns null if there
            // is none, which leads to the exception below.
            var adminRole = repo.Linq<BeltaTor.Model.IRole>()
                .SingleOrDefault(r => r.Name == AdminRoleName);
            if (adminRole != null)
                adminUser.DirectRoles.Add(adminRole);
            else
                throw new InvalidOperationException(string.Format("Unable to initialize default admin user with role of {0}: role not found.", AdminRoleName));

            repo.Save(adminUser);
        }

        protected virtual void InitializeOptions(DataRepository repo, TOptions options)
        {
            options.DefaultPolicy = repo.Linq<BeltaTor.Model.IUserPolicy>()
                .SingleOrDefault(p => p.Name == DefaultPolicyName);
            if (options.DefaultPolicy == null)
                throw new InvalidOperationException(string.Format("Unable to initialize default options: default policy not {0} not found.", DefaultPolicyName));
        }
    }
}
