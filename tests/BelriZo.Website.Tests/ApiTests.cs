using System.Linq;
using System.Net;
using System.Security;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using BelriZo.WindowsService;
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

        [Fact]
        public void The_api_client_creates_a_folder_and_an_entry_and_reads_the_entry_and_its_password_back()
        {
            using (var client = _site.ApiClient())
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

        [Fact]
        public void The_api_refuses_a_request_without_a_token_and_answers_an_unknown_path_with_not_found()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, Status("api/v3/rest/credentialgroup/root", null));

            var token = new WebClient().UploadString(_site.Url + "OAuth2/Token", "grant_type=password&username=admin&password=admin");
            var bearer = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(token)["access_token"];
            Assert.Equal(HttpStatusCode.OK, Status("api/v3/rest/credentialgroup/root", bearer));
            Assert.Equal(HttpStatusCode.NotFound, Status("api/v3/rest/no/such/endpoint", bearer));
        }

        private HttpStatusCode Status(string path, string bearer)
        {
            var request = (HttpWebRequest)WebRequest.Create(_site.Url + path);
            if (bearer != null)
                request.Headers["Authorization"] = "Bearer " + bearer;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return response.StatusCode;
            }
            catch (WebException e) when (e.Response != null)
            {
                using (var response = (HttpWebResponse)e.Response)
                    return response.StatusCode;
            }
        }
    }
}
