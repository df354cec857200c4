using System.Net;
using Xunit;

namespace BelriZo.Website.Tests
{
    [Collection("site")]
    public class SiteTests
    {
        private readonly TestSite _site;

        public SiteTests(TestSite site)
        {
            _site = site;
        }

        [Fact]
        public void The_administrator_signs_in_on_the_sign_in_page_and_a_wrong_password_is_refused()
        {
            var browser = new Browser(_site);
            // The sign-in page is fetched first; it carries the token the post needs.
            Assert.Contains("name=\"UserName\"", browser.Get("Account/SignIn"));

            browser.Post("Account/SignIn", "UserName", "admin", "Password", "wrong");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("The user name or password is incorrect.", browser.Page);
            // A refused sign-in sets no application cookie.
            Assert.Null(browser.Cookie(".AspNet.ApplicationCookie"));

            // A successful sign-in redirects to the ReturnUrl given in the query.
            browser.Post("Account/SignIn?ReturnUrl=%2FAccount", "UserName", "admin", "Password", "admin");
            Assert.Equal(HttpStatusCode.Found, browser.Status);
            Assert.Equal("/Account", browser.Location);
            Assert.Contains("<h1>admin</h1>", browser.Get("Account"));
        }

        [Fact]
        public void The_licence_page_of_a_server_never_activated_shows_it_unlicensed_and_a_refused_activation_leaves_it_so()
        {
            var browser = new Browser(_site);
            browser.Get("Account/SignIn");
            browser.Post("Account/SignIn", "UserName", "admin", "Password", "admin");

            Assert.Contains("<strong id=\"license-status\">Unlicensed</strong>", browser.Get("License/Status"));
            Assert.Equal(HttpStatusCode.OK, browser.Status);

            // The activation server (its stand-in) refuses every key: the page says so and the server stays unlicensed.
            Assert.Contains("Activation Failed!  Licensing Server error: Activation refused", browser.Post("License/Status", "ProductKey", "ABCDE-FGHJK-MNPQR-TUVWX", "option", "online"));
            // The status is loaded again to show that the refusal changed nothing that was stored.
            Assert.Contains("<strong id=\"license-status\">Unlicensed</strong>", browser.Get("License/Status"));
        }

        [Fact]
        public void The_audit_log_page_lists_the_administrators_sign_in()
        {
            var browser = new Browser(_site);
            browser.Get("Account/SignIn");
            browser.Post("Account/SignIn", "UserName", "admin", "Password", "admin");

            Assert.Contains("Logged events", browser.Get("Admin/Logging"));
            // The grid's JSON is matched as text, username followed by event type.
            var events = browser.Post("Admin/LoggingEventsGrid/Select", "page", "1", "pageSize", "0");
            Assert.Contains("\"Username\":\"admin\",\"EventType\":\"Session Log On\"", events);
        }

        [Fact]
        public void The_service_status_answers_success_once_the_database_answers()
        {
            var browser = new Browser(_site);
            // The body is exactly SUCCESS, with nothing around it.
            Assert.Equal("SUCCESS", browser.Get("ServiceStatus"));
            Assert.Equal(HttpStatusCode.OK, browser.Status);
        }
    }
}
