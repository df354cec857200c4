using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace BelriZo.Website.Tests
{
    [Collection("site")]
    public class PolicyTests
    {
        private readonly TestSite _site;

        public PolicyTests(TestSite site)
        {
            _site = site;
        }

        [Fact]
        public void An_ip_filter_saved_on_the_policy_page_refuses_a_sign_in_from_outside_its_range_and_lets_one_inside_through()
        {
            var admin = new Browser(_site);
            admin.Get("Account/SignIn");
            admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
            // The first policy the list returns is the one changed, and it is put back in finally.
            var id = Regex.Match(admin.Post("Users/Policies/Read", "page", "1", "pageSize", "0"), "\"Id\":\"([^\"]+)\"").Groups[1].Value;
            var edit = "Users/Policies/" + id + "/Edit";
            // The fields are read before any change, so finally can restore them.
            var fields = FormFields(admin.Get(edit));
            try
            {
                // The default policy refuses every address but those of its one filter's range (a field's first value
                // is the one read).
                admin.Post(edit, new[] { "DefaultAction", "Deny", "IpFilterPolicies.Index", "0", "IpFilterPolicies[0].Action", "Allow", "IpFilterPolicies[0].IpRange", "198.51.100.0/24" }.Concat(fields).ToArray());
                Assert.Equal("/Users/Policies/" + id + "/Detail", admin.Location);
                Assert.Contains("\"IpRange\":\"198.51.100.0/24\"", admin.Post("Users/Policies/" + id + "/Details/SelectIpFilteringPolicies", "page", "1", "pageSize", "0"));

                var outside = new Browser(_site) { ForwardedFor = "203.0.113.9" };
                outside.Get("Account/SignIn");
                // A refusal by the filter shows the same message as a wrong password.
                Assert.Contains("The user name or password is incorrect.", outside.Post("Account/SignIn", "UserName", "admin", "Password", "admin"));
                Assert.Null(outside.Cookie(".AspNet.ApplicationCookie"));

                var inside = new Browser(_site) { ForwardedFor = "198.51.100.7" };
                inside.Get("Account/SignIn");
                inside.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
                Assert.Equal(HttpStatusCode.Found, inside.Status);
                Assert.NotNull(inside.Cookie(".AspNet.ApplicationCookie"));
            }
            finally
            {
                admin.Get(edit);
                // Allow again, and no IP filter rows are posted, so the added filter is dropped.
                admin.Post(edit, new[] { "DefaultAction", "Allow" }.Concat(fields).ToArray());
            }
        }

        [Fact]
        public void Two_new_ip_filters_whose_ranges_overlap_are_refused_on_the_policy_page()
        {
            var admin = new Browser(_site);
            admin.Get("Account/SignIn");
            admin.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
            var id = Regex.Match(admin.Post("Users/Policies/Read", "page", "1", "pageSize", "0"), "\"Id\":\"([^\"]+)\"").Groups[1].Value;
            var edit = "Users/Policies/" + id + "/Edit";
            var fields = FormFields(admin.Get(edit));
            try
            {
                admin.Post(edit, new[] { "IpFilterPolicies.Index", "0", "IpFilterPolicies[0].Action", "Allow", "IpFilterPolicies[0].IpRange", "198.51.100.0/24",
                    "IpFilterPolicies.Index", "1", "IpFilterPolicies[1].Action", "Allow", "IpFilterPolicies[1].IpRange", "198.51.100.7" }.Concat(fields).ToArray());
                // No redirect means the form came back with an error instead of saving.
                Assert.Null(admin.Location);
                Assert.DoesNotContain("198.51.100.", admin.Post("Users/Policies/" + id + "/Details/SelectIpFilteringPolicies", "page", "1", "pageSize", "0"));
            }
            finally
            {
                admin.Get(edit);
                admin.Post(edit, fields);
            }
        }

        /// <summary>The policy form's fields as a browser posts them (checked boxes only), but the IP filters.</summary>
        private static string[] FormFields(string page)
        {
            var fields = new List<string>();
            foreach (Match input in Regex.Matches(page, "<input [^>]*>"))
            {
                var name = Regex.Match(input.Value, " name=\"([^\"]*)\"").Groups[1].Value;
                // The antiforgery token and the IP filter rows are left out. Unchecked boxes are
                // skipped, as a browser does.
                if (name != "__RequestVerificationToken" && !name.StartsWith("IpFilterPolicies") && (!input.Value.Contains("type=\"checkbox\"") || input.Value.Contains("checked")))
                    fields.AddRange(new[] { name, WebUtility.HtmlDecode(Regex.Match(input.Value, " value=\"([^\"]*)\"").Groups[1].Value) });
            }
            return fields.ToArray();
        }
    }
}
