using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BelriZo.Website.Tests
{
    [Collection("site")]
    public class WebClientTests
    {
        private readonly TestSite _site;

        public WebClientTests(TestSite site)
        {
            _site = site;
        }

        [Fact]
        public void An_entry_made_and_edited_on_the_main_screen_has_two_revisions_and_restoring_the_first_brings_its_password_back()
        {
            var admin = new Browser(_site);
            admin.Get("Account/SignIn");
            admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");

            var root = Regex.Match(admin.Get("WebClient/Main"), "name=\"parentId\" value=\"([^\"]+)\"").Groups[1].Value;
            admin.Post("WebClient/Main/CreateFolder", "parentId", root, "name", "Routers");
            var folder = Regex.Match(admin.Location, "itemId=([0-9a-f-]+)").Groups[1].Value;
            Assert.Contains("<h1>Routers</h1>", admin.Get("WebClient/Main?itemId=" + folder));

            admin.Get("WebClient/Main/Create?groupId=" + folder);
            admin.Post("WebClient/Main/Create", "Id", "00000000-0000-0000-0000-000000000000", "CredentialGroupId", folder, "Name", "Edge",
                "Username", "root", "Password", "first", "PasswordConfirmation", "first", "Url", "ssh://edge", "Tags", "net");
            Assert.Equal(HttpStatusCode.Found, admin.Status);
            var id = Regex.Match(admin.Post("WebClient/CredentialListGrid/Select", "CredentialGroupId", folder), "\"Id\":\"([^\"]+)\"").Groups[1].Value;

            // An empty password on the form keeps the entry's; the second one is set here.
            admin.Get("WebClient/Main/Edit?id=" + id);
            admin.Post("WebClient/Main/Edit", "Id", id, "CredentialGroupId", folder, "Name", "Edge", "Username", "admin",
                "Password", "second", "PasswordConfirmation", "second", "Url", "ssh://edge", "Tags", "net");
            Assert.Contains("<code id=\"password\">second</code>", admin.Get("WebClient/Main/Password?id=" + id));

            var revisions = Regex.Matches(admin.Post("WebClient/CredentialHistoryGrid/Select", "CredentialId", id), "\"RevisionNumber\":(\\d+)")
                .Cast<Match>().Select(m => long.Parse(m.Groups[1].Value)).OrderBy(n => n).ToArray();
            Assert.Equal(2, revisions.Length);
            Assert.Contains("<dd>root</dd>", admin.Get("WebClient/Main/HistoryDetails?id=" + id + "&revisionNumber=" + revisions[0]));

            admin.Post("WebClient/Main/Restore", "id", id, "revisionNumber", revisions[0].ToString());
            Assert.Equal("/WebClient/Main/Edit/" + id, admin.Location);
            Assert.Contains("<code id=\"password\">first</code>", admin.Get("WebClient/Main/Password?id=" + id));
            Assert.Contains("value=\"root\"", admin.Get("WebClient/Main/Edit?id=" + id));
        }

        [Fact]
        public void A_user_granted_read_only_access_to_a_folder_on_its_security_page_sees_its_entries_and_may_not_change_them()
        {
            var admin = new Browser(_site);
            admin.Get("Account/SignIn");
            admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
            var root = Regex.Match(admin.Get("WebClient/Main"), "name=\"parentId\" value=\"([^\"]+)\"").Groups[1].Value;
            admin.Post("WebClient/Main/CreateFolder", "parentId", root, "name", "Shared");
            var folder = Regex.Match(admin.Location, "itemId=([0-9a-f-]+)").Groups[1].Value;
            admin.Get("WebClient/Main/Create?groupId=" + folder);
            admin.Post("WebClient/Main/Create", "CredentialGroupId", folder, "Name", "Printer", "Username", "lp", "Password", "ink", "PasswordConfirmation", "ink");
            var id = Regex.Match(admin.Post("WebClient/CredentialListGrid/Select", "CredentialGroupId", folder), "\"Id\":\"([^\"]+)\"").Groups[1].Value;
            admin.Get("Users/Manage/Create");
            admin.Post("Users/Manage/Create", "UserName", "carol", "DisplayName", "Carol", "Email", "carol@example.com", "Password", "Carol-pass-1", "ConfirmPassword", "Carol-pass-1", "createAnother", "false");
            var carolId = (string)JObject.Parse(admin.Post("Users/Manage/Read", "page", "1", "pageSize", "0"))["Data"].Single(u => (string)u["UserName"] == "carol")["Id"];
            try
            {
                var security = admin.Get("WebClient/Security/Group/" + folder);
                string Option(string list, string text) => Regex.Match(security.Substring(security.IndexOf("name=\"" + list + "\"")), "<option value=\"([^\"]+)\">" + text + "</option>").Groups[1].Value;
                Assert.Contains("\"status\":\"success\"", admin.Post("WebClient/Security/Create", "CredentialObjectId", folder, "ChosenUser", Option("ChosenUser", "carol"), "ChosenPermission", Option("ChosenPermission", "Read-only")));

                var carol = new Browser(_site);
                carol.Get("Account/SignIn");
                carol.Post("Account/SignIn", "UserName", "carol", "Password", "Carol-pass-1");
                Assert.Contains("\"Name\":\"Printer\"", carol.Post("WebClient/CredentialListGrid/Select", "CredentialGroupId", folder));
                Assert.Contains("<code id=\"password\">ink</code>", carol.Get("WebClient/Main/Password?id=" + id));
                Assert.DoesNotContain(">Save</button>", carol.Get("WebClient/Main/Edit?id=" + id));
                Assert.Contains("does not have permission to update entry", carol.Post("WebClient/Main/Edit", "Id", id, "CredentialGroupId", folder, "Name", "Mine"));
                Assert.Contains("\"Name\":\"Printer\"", admin.Post("WebClient/CredentialListGrid/Select", "CredentialGroupId", folder));
            }
            finally
            {
                admin.DeleteUser(carolId);
            }
        }
    }
}
