using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.Security;
using MelveTec;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class SecurityTests
    {
        /// <summary>
        /// The root folder has no parent to copy permissions from: blocking its inheritance with the current
        /// permissions kept (as the security page offers it) blocks it and copies nothing.
        /// </summary>
        [Fact]
        public void Blocking_the_root_folders_inheritance_with_its_permissions_kept_blocks_it()
        {
            using (BusinessSetup.NewSeededEngine())
            {
                var admin = BusinessSetup.ContextOf("admin");
                var root = Service.Get<IBelriZoBusinessLayer>().ReadCredentialGroup(admin, null, 0).Id;

                Service.Get<ISecurityBusinessLayer>().BlockPermissionInheritance(admin, root, false, true);

                using (var scope = new DataScope(RepoSource.New()))
                {
                    Assert.True(scope.Repository.Linq<ICredentialGroup>().Single(g => g.Id == root).PermissionInheritanceBlocked);
                }
            }
        }

        /// <summary>A granter without the right to permit granting cannot hand that right on.</summary>
        [Fact]
        public void An_access_level_that_permits_granting_cannot_be_granted_by_one_who_may_not_permit_it()
        {
            var granter = new Data.PermissionSet { ViewFolders = true, GrantViewFolders = true };

            Assert.False(new GrantAccessVerifier().CanBeGranted(new Data.PermissionSet { GrantPermissions = true }, granter));
            Assert.True(new GrantAccessVerifier().CanBeGranted(new Data.PermissionSet { ViewFolders = true }, granter));
        }
    }
}
