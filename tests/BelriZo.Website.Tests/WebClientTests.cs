using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using BelriZo.Client.ServiceModels;
using BelriZo.Tests;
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

            // The root folder's id is read from the main page's parentId field, because new
            // folders are made under it.
            var root = Regex.Match(admin.Get("WebClient/Main"), "name=\"parentId\" value=\"([^\"]+)\"").Groups[1].Value;
            admin.Post("WebClient/Main/CreateFolder", "parentId", root, "name", "Routers");
            // Browser does not follow redirects, so the new folder's id is read from the Location
            // header of CreateFolder's redirect.
            var folder = Regex.Match(admin.Location, "itemId=([0-9a-f-]+)").Groups[1].Value;
            Assert.Contains("<h1>Routers</h1>", admin.Get("WebClient/Main?itemId=" + folder));

            admin.Get("WebClient/Main/Create?groupId=" + folder);
            admin.Post("WebClient/Main/Create", "Id", "00000000-0000-0000-0000-000000000000", "CredentialGroupId", folder, "Name", "Edge",
                "Username", "root", "Password", "first", "PasswordConfirmation", "first", "Url", "ssh://edge", "Tags", "net");
            Assert.Equal(HttpStatusCode.Found, admin.Status);
            // The folder was just made and holds only this entry, so the first "Id" in the grid's
            // JSON is the entry's.
            var id = Regex.Match(admin.Post("WebClient/CredentialListGrid/Select", "CredentialGroupId", folder), "\"Id\":\"([^\"]+)\"").Groups[1].Value;

            // An empty password on the form keeps the entry's; the second one is set here.
            admin.Get("WebClient/Main/Edit?id=" + id);
            // The user name changes from root to admin here as well, so the first revision can be
            // told apart by its user name.
            admin.Post("WebClient/Main/Edit", "Id", id, "CredentialGroupId", folder, "Name", "Edge", "Username", "admin",
                "Password", "second", "PasswordConfirmation", "second", "Url", "ssh://edge", "Tags", "net");
            Assert.Contains("<code id=\"password\">second</code>", admin.Get("WebClient/Main/Password?id=" + id));

            // Sorted ascending, so revisions[0] is the entry as first created and revisions[1] the
            // edit.
            var revisions = Regex.Matches(admin.Post("WebClient/CredentialHistoryGrid/Select", "CredentialId", id), "\"RevisionNumber\":(\\d+)")
                .Cast<Match>().Select(m => long.Parse(m.Groups[1].Value)).OrderBy(n => n).ToArray();
            Assert.Equal(2, revisions.Length);
            Assert.Contains("<dd>root</dd>", admin.Get("WebClient/Main/HistoryDetails?id=" + id + "&revisionNumber=" + revisions[0]));

            admin.Post("WebClient/Main/Restore", "id", id, "revisionNumber", revisions[0].ToString());
            // A restore redirects to the entry's edit page.
            Assert.Equal("/WebClient/Main/Edit/" + id, admin.Location);
            Assert.Contains("<code id=\"password\">first</code>", admin.Get("WebClient/Main/Password?id=" + id));
            // The restore also brings back the first revision's user name, not only its password.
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
            // Single throws unless exactly one user named carol is listed.
            var carolId = (string)JObject.Parse(admin.Post("Users/Manage/Read", "page", "1", "pageSize", "0"))["Data"].Single(u => (string)u["UserName"] == "carol")["Id"];
            // The site is shared by the tests of the "site" collection, so carol is deleted even
            // when an assertion fails.
            try
            {
                var security = admin.Get("WebClient/Security/Group/" + folder);
                // The search starts at the select with the given name, so an option of the other
                // list with the same text is not matched. If that name is missing, IndexOf gives
                // -1 and Substring throws.
                string Option(string list, string text) => Regex.Match(security.Substring(security.IndexOf("name=\"" + list + "\"")), "<option value=\"([^\"]+)\">" + text + "</option>").Groups[1].Value;
                Assert.Contains("\"status\":\"success\"", admin.Post("WebClient/Security/Create", "CredentialObjectId", folder, "ChosenUser", Option("ChosenUser", "carol"), "ChosenPermission", Option("ChosenPermission", "Read-only")));

                var carol = new Browser(_site);
                carol.Get("Account/SignIn");
                carol.Post("Account/SignIn", "UserName", "carol", "Password", "Carol-pass-1");
                Assert.Contains("\"Name\":\"Printer\"", carol.Post("WebClient/CredentialListGrid/Select", "CredentialGroupId", folder));
                Assert.Contains("<code id=\"password\">ink</code>", carol.Get("WebClient/Main/Password?id=" + id));
                // The read-only user gets the edit page without its Save button.
                Assert.DoesNotContain(">Save</button>", carol.Get("WebClient/Main/Edit?id=" + id));
                // Posting the form anyway is refused by the server.
                Assert.Contains("does not have permission to update entry", carol.Post("WebClient/Main/Edit", "Id", id, "CredentialGroupId", folder, "Name", "Mine"));
                // The admin still sees the old name, so the refused edit changed nothing.
                Assert.Contains("\"Name\":\"Printer\"", admin.Post("WebClient/CredentialListGrid/Select", "CredentialGroupId", folder));
            }
            finally
            {
                admin.DeleteUser(carolId);
            }
        }

        /// <summary>
        /// A new user sees no folder (the business layer's tree is null): the web client shows none, and the Move
        /// page, which lists the folders, answers with its fault (the root is not the user's to see) shown on the web client.
        /// </summary>
        [Fact]
        public void A_user_who_may_see_no_folder_gets_the_web_client_and_its_move_page_with_no_folders()
        {
            var admin = new Browser(_site);
            admin.Get("Account/SignIn");
            admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
            var root = Regex.Match(admin.Get("WebClient/Main"), "name=\"parentId\" value=\"([^\"]+)\"").Groups[1].Value;
            admin.Get("Users/Manage/Create");
            admin.Post("Users/Manage/Create", "UserName", "dora", "DisplayName", "Dora", "Email", "dora@example.com", "Password", "Dora-pass-1", "ConfirmPassword", "Dora-pass-1", "createAnother", "false");
            var doraId = (string)JObject.Parse(admin.Post("Users/Manage/Read", "page", "1", "pageSize", "0"))["Data"].Single(u => (string)u["UserName"] == "dora")["Id"];
            try
            {
                var dora = new Browser(_site);
                dora.Get("Account/SignIn");
                dora.Post("Account/SignIn", "UserName", "dora", "Password", "Dora-pass-1");
                // The folder list must be empty, with only a newline between its tags.
                Assert.Contains("<ul id=\"folders\">\n</ul>", dora.Get("WebClient/Main"));
                Assert.Equal(HttpStatusCode.OK, dora.Status);

                // The root's id comes from the admin, because dora cannot see it.
                dora.Get("WebClient/Main/Move?CredentialObjectId=" + root + "&IsCredential=false");
                // The Move page redirects to the main page instead of answering with an error
                // status.
                Assert.Equal("/WebClient/Main", dora.Location);
                // The fault is shown on the next main page that is fetched.
                Assert.Contains("does not have permission to view folder", dora.Get("WebClient/Main"));
                Assert.Equal(HttpStatusCode.OK, dora.Status);
            }
            finally
            {
                admin.DeleteUser(doraId);
            }
        }

        /// <summary>
        /// The directory DN set on the entry form stays through a second save of the page's own fields and an update
        /// through the API client (whose model has no DN), and the directory password changer, run on the entry
        /// from its password auto change page, gives the directory user (a slapd of the test's own) a new password.
        /// </summary>
        [Fact]
        public void The_directory_dn_set_on_the_entry_form_stays_through_saves_and_the_directory_password_changer_uses_it()
        {
            // Disposing slapd at the end of the test stops the test's own directory server.
            using (var slapd = new Slapd())
            {
                var admin = new Browser(_site);
                admin.Get("Account/SignIn");
                admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
                var root = Regex.Match(admin.Get("WebClient/Main"), "name=\"parentId\" value=\"([^\"]+)\"").Groups[1].Value;
                admin.Post("WebClient/Main/CreateFolder", "parentId", root, "name", "Directory");
                var folder = Regex.Match(admin.Location, "itemId=([0-9a-f-]+)").Groups[1].Value;
                admin.Get("WebClient/Main/Create?groupId=" + folder);
                admin.Post("WebClient/Main/Create", "CredentialGroupId", folder, "Name", "Alice", "Username", "alice", "DirectoryDistinguishedName", Slapd.Dn("alice"),
                    "Password", "alice-pw", "PasswordConfirmation", "alice-pw");
                var id = Regex.Match(admin.Post("WebClient/CredentialListGrid/Select", "CredentialGroupId", folder), "\"Id\":\"([^\"]+)\"").Groups[1].Value;
                // The pattern allows an empty value, so a lost DN reads as "" and does not fail
                // the match.
                string Dn() => Regex.Match(admin.Get("WebClient/Main/Edit?id=" + id), "name=\"DirectoryDistinguishedName\" type=\"text\" value=\"([^\"]*)\"").Groups[1].Value;

                // The form posts back the DN it shows, as a browser would on a second save.
                admin.Post("WebClient/Main/Edit", "Id", id, "CredentialGroupId", folder, "Name", "Alice", "Username", "alice", "DirectoryDistinguishedName", Dn(), "Notes", "saved twice");
                using (var client = _site.ApiClient())
                    client.UpdateCredential(new SCredential { Id = Guid.Parse(id), Name = "Alice", Username = "alice", GroupId = Guid.Parse(folder), Notes = "updated" });
                // Neither the second save nor the API update, whose model has no DN, may clear it.
                Assert.Equal(Slapd.Dn("alice"), Dn());

                admin.Get("WebClient/PasswordAutoChange/CredentialObject?id=" + folder);
                admin.Post("WebClient/PasswordAutoChange/Create", "OwnerCredentialGroupId", folder, "Name", "Example", "HostType", "OpenLDAP", "LdapHostConfig.Address", "127.0.0.1",
                    "LdapHostConfig.Alias", "example", "LdapHostConfig.Port", slapd.Port.ToString(), "Schedule", "0 0 3 * * ?", "IsEnabled", "true");
                // Only a host whose Id is followed directly by the Name "Example" is matched, so
                // this relies on the JSON's property order.
                var host = Regex.Match(admin.Post("WebClient/CredentialHostGrid/Select", "credentialObjectId", folder), "\"Id\":\"([^\"]+)\",\"Name\":\"Example\"").Groups[1].Value;
                admin.Get("WebClient/PasswordAutoChange/CredentialObject?id=" + id);
                admin.Post("WebClient/PasswordAutoChange/Select", "credentialHostId", host, "currentCredentialObjectId", id);
                // Each Post sends the token of the last page, so the page is fetched again before
                // the next Post.
                admin.Get("WebClient/PasswordAutoChange/CredentialObject?id=" + id);
                Assert.Contains("success", admin.Post("WebClient/PasswordAutoChange/ChangePasswords", "credentialHostId", host, "currentCredentialObjectId", id));

                var password = Regex.Match(admin.Get("WebClient/Main/Password?id=" + id), "<code id=\"password\">([^<]*)</code>").Groups[1].Value;
                Assert.NotEqual("alice-pw", password);
                // The page HTML-encodes the password, so it is decoded before binding.
                Assert.True(slapd.CanBind(Slapd.Dn("alice"), WebUtility.HtmlDecode(password)));
            }
        }
    }
}
