using System.Linq;
using System.Net;
using System.Security;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using Xunit;

namespace BelriZo.Website.Tests
{
    [Collection("site")]
    public class ApiTests
    {
        private readonly TestSite _site;

        public ApiTests(TestSite site)
        {
            _site = site;
        }

        private BelriZoClient Client(string password)
        {
            BelriZoClient.ClearToken();
            var secure = new SecureString();
            foreach (var c in password)
                secure.AppendChar(c);
            return new BelriZoClient(_site.Url + "OAuth2/Token", _site.Url + "api/v3/rest", "admin", secure, () => false);
        }

        [Fact]
        public void The_api_client_creates_a_folder_and_an_entry_and_reads_the_entry_and_its_password_back()
        {
            using (var client = Client("admin"))
            {
                var root = client.GetRootCredentialGroupId();
                var groupId = client.AddCredentialGroup(new SCredentialGroup { Name = "Servers", ParentId = root });
                var id = client.AddCredential(new SCredential { Name = "Router", Username = "root", Password = "s3cret", Url = "ssh://router", GroupId = groupId });

                var entry = client.GetCredential(id);
                Assert.Equal("Router", entry.Name);
                Assert.Equal("root", entry.Username);
                Assert.Equal(groupId, entry.GroupId);
                Assert.Equal("s3cret", client.GetCredentialPassword(id));
                Assert.Equal(new[] { id }, client.GetCredentialGroup(groupId).Credentials.Select(c => c.Id));
            }
        }
    }
}
