/*
 * Extends the base identity setup with a Users role that grants KeePassDownloadPermission, then
 * adds that role to the options' InitialRoles.
 */
using System.Collections.Generic;
using MelveTec;
using BeltaTor;

namespace BelriZo.Business.Data
{
    class BelriZoIdentityInitializer : IdentityInitializer<IUserOptions>
    {
        public BelriZoIdentityInitializer(IEnumerable<Pleasant.Authorization.IPermissionList> allPermissions)
            : base(allPermissions)
        {
        }

        protected override void InitializeRoles(DataRepository repo)
        {
            base.InitializeRoles(repo);

            var usersRole = repo.New<IRole>();
            usersRole.Name = "Users";
            usersRole.AddPermission(new KeePassDownloadPermission());

            // Stored under the fixed UsersRole id so that InitializeOptions can find it again with
            // repo.Single.
            repo.Create(usersRole, BelriZoConstants.UsersRole);
        }

        protected override void InitializeOptions(DataRepository repo, IUserOptions options)
        {
            base.InitializeOptions(repo, options);

            options.InitialRoles.Add(repo.Single<IRole>(BelriZoConstants.UsersRole));
            // Reset users get the same default policy object as regular users.
            options.DefaultResetPolicy = options.DefaultPolicy;
        }
    }
}
