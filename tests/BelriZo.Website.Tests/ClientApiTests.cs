using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using BelriZo.WindowsService;
using Xunit;

namespace BelriZo.Website.Tests
{
    /// <summary>The program's API client (020) against the site's REST API under api/v3/rest.</summary>
    [Collection("site")]
    public class ClientApiTests
    {
        private readonly TestSite _site;

        public ClientApiTests(TestSite site)
        {
            _site = site;
        }

        [Fact]
        public void The_client_finds_an_entry_by_search_and_reads_its_custom_fields_back_as_it_sent_them()
        {
            using (var client = _site.ApiClient())
            {
                var folder = client.AddCredentialGroup(new SCredentialGroup { Name = "Network", ParentId = client.GetRootCredentialGroupId() });
                var fields = new Dictionary<string, string> { { "port", "22" }, { "pin", "1234" } };
                var id = client.AddCredential(new SCredential { Name = "Core switch", Password = "s3cret", GroupId = folder, CustomUserFields = fields, Tags = { new STag { Name = "lan" } } });
                client.AddCredential(new SCredential { Name = "Printer", GroupId = folder });

                var found = client.Search(new SearchArguments { Search = "SWITCH" });
                Assert.Equal(new[] { id }, found.Credentials.Select(c => c.Id));
                Assert.Equal("lan", found.Credentials.Single().Tags);
                Assert.Equal(fields, client.GetCredential(id).CustomUserFields);
                Assert.Equal("s3cret", client.GetCredentialPassword(id));
                Assert.Equal("s3cret", client.OfflineSync()[id]);
            }
        }

        [Fact]
        public void An_update_through_the_client_changes_what_it_sends_and_keeps_the_tags_and_the_creation_date()
        {
            using (var client = _site.ApiClient())
            {
                var folder = client.AddCredentialGroup(new SCredentialGroup { Name = "Lab", ParentId = client.GetRootCredentialGroupId() });
                var id = client.AddCredential(new SCredential { Name = "Router", GroupId = folder, Tags = { new STag { Name = "wan" } } });
                var before = client.GetCredential(id);

                client.UpdateCredential(new SCredential { Id = id, Name = "Edge router", GroupId = folder, CustomUserFields = { { "port", "2222" } } });

                var after = client.GetCredential(id);
                Assert.Equal("Edge router", after.Name);
                Assert.Equal("2222", after.CustomUserFields["port"]);
                Assert.Equal(new[] { "wan" }, after.Tags.Select(t => t.Name));
                Assert.Equal(before.Created, after.Created);
            }
        }

        [Fact]
        public void A_second_client_for_another_user_signs_in_as_that_user_and_not_with_the_first_clients_token()
        {
            using (var client = _site.ApiClient())
            {
                client.GetRootCredentialGroupId();
                var password = new SecureString();
                foreach (var c in "Other-Pass1")
                    password.AppendChar(c);
                using (var other = new BelriZoClient(_site.Url + "OAuth2/Token", _site.Url + "api/v3/rest", "nobody", password, () => true,
                    (sender, certificate, chain, errors) => certificate.Subject == "CN=" + CertificateHandler.DefaultCertificateName))
                    Assert.Throws<BelriZoAuthException>(() => other.GetRootCredentialGroupId());
            }
        }

        [Fact]
        public void A_folder_the_caller_may_not_see_is_refused_with_forbidden()
        {
            using (var client = _site.ApiClient())
            {
                var outer = client.AddCredentialGroup(new SCredentialGroup { Name = "Vault", ParentId = client.GetRootCredentialGroupId() });
                var inner = client.AddCredentialGroup(new SCredentialGroup { Name = "Inner", ParentId = outer });
                var browser = new Browser(_site);
                browser.Get("Account/SignIn");
                browser.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
                // Inner, then Vault, inherit nothing: the administrator keeps seeing Vault in Root, but nothing of Inner.
                foreach (var folder in new[] { inner, outer })
                {
                    browser.Get("Account/ChangePassword");
                    Assert.Contains("success", browser.Post("WebClient/Security/BlockPermissionInheritance", "credentialObjectId", folder.ToString()));
                }

                var refused = Assert.Throws<WebException>(() => client.GetCredentialGroup(inner));
                Assert.Equal(HttpStatusCode.Forbidden, ((HttpWebResponse)((WebException)refused.InnerException).Response).StatusCode);
                Assert.False(client.GetCanUserAddEntry(inner));
            }
        }
    }
}
