using System.Linq;
using System.Net;
using BeltaTor.Mvc.Tests;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BeltaTor.Enterprise.Mvc.Tests
{
    [Collection("site")]
    public class BulkTests
    {
        private readonly TestSiteHost _site;

        public BulkTests(TestSiteHost site)
        {
            _site = site;
        }

        private Browser SignedInAdmin()
        {
            var admin = new Browser(_site);
            admin.Get("Account/SignIn");
            admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
            return admin;
        }

        /// <summary>
        /// Single throws unless exactly one role has that name.
        /// </summary>
        private static string RoleId(Browser admin, string name) =>
            (string)JObject.Parse(admin.Post("Users/Roles/Read", "page", "1", "pageSize", "0"))["Data"].Single(x => (string)x["Name"] == name)["Id"];

        /// <summary>
        /// Single throws unless the search returns exactly one user.
        /// </summary>
        private static string UserId(Browser admin, string userName) =>
            (string)JObject.Parse(admin.Post("Users/Manage/Bulk/Read", "UserNameSearch", userName, "page", "1", "pageSize", "0"))["Data"].Single()["Id"];

        [Fact]
        public void Roles_are_added_to_the_chosen_users_after_a_preview()
        {
            var user = new Browser(_site);
            user.Get("Account/Register");
            user.Post("Account/Register", "UserName", "auditor", "DisplayName", "Auditor", "Email", "", "Password", "Secret-1", "ConfirmPassword", "Secret-1");
            var admin = SignedInAdmin();
            admin.Get("Users/Roles");
            admin.Post("Users/Roles/Create", "Name", "Auditors");
            var role = RoleId(admin, "Auditors");
            var id = UserId(admin, "auditor");

            // The new user starts with no roles.
            Assert.Empty(JObject.Parse(admin.Post("Users/Manage/Read", "page", "1", "pageSize", "0"))["Data"].Single(x => (string)x["UserName"] == "auditor")["Roles"]);

            Assert.Contains("Auditor", admin.Post("Users/Manage/Bulk/Action", "objectIds", id));
            var preview = admin.Post("Users/Manage/Bulk/Preview", "Users[0].Id", id, "Users[0].Selected", "true", "BulkAction", "AddRoles", "RolesToAdd", role);
            Assert.Contains("Add roles: Auditors", preview);

            // Execute redirects, and the result summary is shown on the next bulk page.
            admin.Post("Users/Manage/Bulk/Execute", "Action", "AddRoles", "UserIds", id, "RolesToAdd", role);
            Assert.Equal(HttpStatusCode.Redirect, admin.Status);
            // "Users(s)" is matched as the page writes it.
            Assert.Contains("1 Users(s) updated, 0 Users(s) failed", admin.Get("Users/Manage/Bulk"));
            var roles = JObject.Parse(admin.Post("Users/Manage/Read", "page", "1", "pageSize", "0"))["Data"].Single(x => (string)x["UserName"] == "auditor")["Roles"];
            Assert.Equal(new[] { "Auditors" }, roles.Select(x => (string)x["Name"]));
        }

        [Fact]
        public void An_administrator_cannot_take_their_own_administration_role_away()
        {
            var admin = SignedInAdmin();
            var role = RoleId(admin, "Administration");
            var id = UserId(admin, "admin");

            admin.Post("Users/Manage/Bulk/Action", "objectIds", id);
            // The preview names the permission that would be lost.
            Assert.Contains("Administer users", admin.Post("Users/Manage/Bulk/Preview", "Users[0].Id", id, "Users[0].Selected", "true", "BulkAction", "RemoveRoles", "RolesToRemove", role));
            admin.Post("Users/Manage/Bulk/Execute", "Action", "RemoveRoles", "UserIds", id, "RolesToRemove", role);

            var page = admin.Get("Users/Manage/Bulk");
            Assert.Contains("0 Users(s) updated, 1 Users(s) failed", page);
            // The failure is listed against the user.
            Assert.Contains("admin: Unable to remove roles from admin", page);
            Assert.Equal(role, RoleId(admin, "Administration"));
            // The RoleId call above is still allowed, so the admin kept the permission to read
            // roles.
            Assert.Equal(HttpStatusCode.OK, admin.Status);
        }
    }
}
