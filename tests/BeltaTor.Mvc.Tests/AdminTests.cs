using System.Linq;
using System.Net;
using BeltaTor.Mvc.Models.User;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BeltaTor.Mvc.Tests
{
    [Collection("site")]
    public class AdminTests
    {
        private readonly TestSiteHost _site;

        public AdminTests(TestSiteHost site)
        {
            _site = site;
        }

        [Fact]
        public void The_users_grid_answers_an_administrator_and_refuses_a_user_without_the_permission()
        {
            var user = new Browser(_site) { UserName = "plain" };
            user.Get("Account/Register");
            user.Post("Account/Register", "UserName", "plain", "DisplayName", "Plain", "Email", "", "Password", "Secret-1", "ConfirmPassword", "Secret-1");
            user.Post("Users/Manage/Read", "sort", "UserName-asc", "page", "1", "pageSize", "10");
            // Without the permission, the grid answers 403.
            Assert.Equal(HttpStatusCode.Forbidden, user.Status);

            var admin = new Browser(_site);
            admin.Get("Account/SignIn");
            admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
            var result = JObject.Parse(admin.Post("Users/Manage/Read", "sort", "UserName-asc", "page", "1", "pageSize", "2"));
            // Users made by AccountTests are named "user" plus hex and sort after "plain", so the
            // first two names are admin and plain.
            Assert.Equal(new[] { "admin", "plain" }, result["Data"].Select(x => (string)x["UserName"]));
            // Status is sent as an int and cast back to the enum.
            Assert.Equal(SortableUserStatus.Enabled, (SortableUserStatus)(int)result["Data"][0]["Status"]);
        }

        [Fact]
        public void The_administration_pages_render_for_an_administrator()
        {
            var admin = new Browser(_site);
            admin.Get("Account/SignIn");
            admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
            // The first row of each grid supplies an id for its detail and edit pages.
            var user = (string)JObject.Parse(admin.Post("Users/Manage/Read", "page", "1", "pageSize", "1"))["Data"][0]["Id"];
            var role = (string)JObject.Parse(admin.Post("Users/Roles/Read", "page", "1", "pageSize", "1"))["Data"][0]["Id"];
            var policy = (string)JObject.Parse(admin.Post("Users/Policies/Read", "page", "1", "pageSize", "1"))["Data"][0]["Id"];

            foreach (var page in new[] { "Users/Manage", "Users/Manage/Create", "Users/Manage/" + user + "/Detail", "Users/Manage/" + user + "/Edit",
                "Users/Roles", "Users/Roles/" + role + "/ShowUsers", "Users/Policies", "Users/Policies/Create", "Users/Policies/Global",
                "Users/Policies/" + policy + "/Detail", "Users/Policies/" + policy + "/Edit", "Users/Directories" })
            {
                // Every page must render a heading and answer 200.
                Assert.Contains("<h1>", admin.Get(page));
                Assert.Equal(HttpStatusCode.OK, admin.Status);
            }
        }
    }
}
