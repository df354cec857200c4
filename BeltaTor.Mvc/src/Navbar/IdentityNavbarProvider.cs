/*
 * Adds user administration links to the navbar. Inside the existing Right and then Admin groups,
 * it adds a Users group placed last. That group holds links for users, roles and policies, plus a
 * directories link only when directory support is not disabled. Dependencies orders this provider
 * after the primary navbar provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Pleasant.Web.Mvc.Navbar;
using Pleasant.Web.Mvc.Navbar.Fluent;
using System.Dynamic;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Navbar
{

    /// <summary>
    /// Provider for the manage admin links (for settings areas that are part of the Identity.Manage module.
    /// </summary>
    public sealed class IdentityNavbarProvider : INavbarProvider
    {
        /// <summary>
        /// Public ids assigned to the links through WithId; changing a value changes the id that
        /// link receives.
        /// </summary>
        public const string UsersAdminId = "beltator_users";
        public const string RolesAdminId = "beltator_roles";
        public const string PoliciesAdminId = "beltator_policies";
        public const string DirectoriesAdminId = "beltator_directoryies";

        private readonly IIdentityConfigurationSource _configurationSource;
        public IdentityNavbarProvider(IIdentityConfigurationSource configurationSource)
        {
            if (configurationSource == null) throw new ArgumentNullException("configurationSource");
            _configurationSource = configurationSource;
        }
        public IEnumerable<Type> Dependencies
        {
            get
            {
                yield return typeof(Pleasant.Web.Mvc.Navbar.PrimaryNavbarProvider);
            }
        }
        public void Build(NavbarFactory navbar)
        {
            // The configuration is built on each Build call rather than stored in the provider.
            var config = _configurationSource.Build();
            navbar.EditGroup("Right", right =>
            {
                right.EditGroup("Admin", admin =>
                {
                    admin.AddGroup("Users")
                        .WithPosition(NavbarPostion.Last)
                        .Children(users =>
                        {
                            // Every link targets the Index action of its controller in the Users
                            // area.
                            users.AddActionLink(BeltaTor_Mvc_Resources.ManageUsers, "Index", "Users").InArea("Users").WithId(UsersAdminId);
                            users.AddActionLink(BeltaTor_Mvc_Resources.ManageRolesAndPermissions, "Index", "Roles").InArea("Users").WithId(RolesAdminId);
                            users.AddActionLink(BeltaTor_Mvc_Resources.ManagePolicies, "Index", "Policies").InArea("Users").WithId(PoliciesAdminId);
                            // Only the Disabled status hides the directories link; any other
                            // status shows it.
                            if (config.DirectorySupportStatus != DirectorySupportStatus.Disabled)
                                users.AddActionLink(BeltaTor_Mvc_Resources.ManageDirectories, "Index", "Directories").InArea("Users").WithId(DirectoriesAdminId);
                        });
                });
            });
        }
    }
}
