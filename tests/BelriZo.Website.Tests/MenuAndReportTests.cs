using System;
using System.Linq;
using System.Net;
using BelriZo.Client.ServiceModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BelriZo.Website.Tests
{
    [Collection("site")]
    public class MenuAndReportTests
    {
        private readonly TestSite _site;

        public MenuAndReportTests(TestSite site)
        {
            _site = site;
        }

        private Browser SignIn(string user, string password)
        {
            var browser = new Browser(_site);
            browser.Get("Account/SignIn");
            browser.Post("Account/SignIn", "UserName", user, "Password", password);
            return browser;
        }

        [Fact]
        public void The_layouts_menu_lists_the_administrators_entries_and_hides_them_from_a_user_without_the_permission()
        {
            var admin = SignIn("admin", "admin");
            var page = admin.Get("Account");
            Assert.Contains("<nav>", page);
            Assert.Contains("href=\"/Admin/LoadReport\"", page);
            Assert.Contains("href=\"/Users/Manage\"", page);

            admin.Get("Users/Manage/Create");
            // Sent without the form's other fields; createAnother false lets the create return to
            // the list.
            admin.Post("Users/Manage/Create", "UserName", "menu-user", "DisplayName", "Menu user", "Email", "menu-user@example.com",
                "Password", "Menu-pass-123!", "ConfirmPassword", "Menu-pass-123!", "createAnother", "false");

            var id = (string)JObject.Parse(admin.Post("Users/Manage/Read", "page", "1", "pageSize", "0"))["Data"].Single(u => (string)u["UserName"] == "menu-user")["Id"];
            try
            {
                page = SignIn("menu-user", "Menu-pass-123!").Get("Account");
                Assert.Contains("<h1>menu-user</h1>", page);
                Assert.Contains("<nav>", page);
                Assert.DoesNotContain("href=\"/Admin/LoadReport\"", page);
                Assert.DoesNotContain("href=\"/Users/Manage\"", page);
            }
            finally
            {
                admin.DeleteUser(id);
            }
        }

        [Fact]
        public void The_menus_home_link_leads_to_the_web_clients_main_screen()
        {
            var admin = SignIn("admin", "admin");
            // The exact markup, including the space before the closing bracket, has to match.
            Assert.Contains("<li><a href=\"/Home\" >Home</a></li>", admin.Get("Admin/Settings"));
            admin.Get("Home");
            Assert.Equal(HttpStatusCode.Found, admin.Status);
            Assert.Equal("/WebClient/Main", admin.Location);
            admin.Get(admin.Location);
            Assert.Equal(HttpStatusCode.OK, admin.Status);
        }

        [Fact]
        public void The_reports_show_rows_computed_from_entries_made_and_read_through_the_api()
        {
            Guid expired;
            using (var client = _site.ApiClient())
            {
                var group = client.AddCredentialGroup(new SCredentialGroup { Name = "Switches", ParentId = client.GetRootCredentialGroupId() });
                // One credential has already expired and one expires in thirty days, so only the
                // first is listed as expired at "now".
                expired = client.AddCredential(new SCredential { Name = "Old switch", Username = "root", Password = "123", GroupId = group, Expires = DateTimeOffset.Now.AddDays(-1) });
                client.AddCredential(new SCredential { Name = "New switch", Username = "root", Password = "456", GroupId = group, Expires = DateTimeOffset.Now.AddDays(30) });
                // Fetching the password once records the access that the history report should
                // show.
                client.GetCredentialPassword(expired);
            }

            var admin = SignIn("admin", "admin");
            // The round-trip ("o") format keeps the offset, so the site reads the same instant.
            var now = DateTimeOffset.Now.ToString("o");
            var expiry = admin.Post("Admin/PasswordExpiryReport/Select", "time", now, "page", "1", "pageSize", "0");
            Assert.Contains("\"Path\":\"Root/Switches/\",\"Name\":\"Old switch\"", expiry);
            Assert.DoesNotContain("New switch", expiry);

            var history = admin.Post("Admin/CredentialAccessHistoryReport/Select", "credentialId", expired.ToString(), "duration", "LastMonth",
                "startDate", now, "endDate", now, "page", "1", "pageSize", "0");
            Assert.Contains("\"Username\":\"admin\",\"Event\":\"Password Fetched\"", history);

            // The access grids' rows carry the user's names, roles and counts.
            Assert.Contains("\"FullName\":\"Administrator\",\"UserName\":\"admin\",\"RoleString\":\"Administration\",\"FolderCount\":1",
                admin.Post("Admin/UserAccessReport/Select", "page", "1", "pageSize", "0"));
        }
    }
}
