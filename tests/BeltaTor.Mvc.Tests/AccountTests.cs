using System;
using System.IO;
using System.Net;
using Xunit;

namespace BeltaTor.Mvc.Tests
{
    [Collection("site")]
    public class AccountTests
    {
        private const string ApplicationCookie = ".AspNet.ApplicationCookie";
        private readonly TestSiteHost _site;

        public AccountTests(TestSiteHost site)
        {
            _site = site;
        }

        [Fact]
        public void The_sign_in_page_signs_in_with_the_right_password_and_shows_the_error_for_a_wrong_one()
        {
            var browser = new Browser(_site);
            Assert.Contains("name=\"UserName\"", browser.Get("Account/SignIn"));
            Assert.Equal(HttpStatusCode.OK, browser.Status);

            browser.Post("Account/SignIn", "UserName", "admin", "Password", "wrong");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("The user name or password is incorrect.", browser.Page);
            Assert.Null(browser.Cookie(ApplicationCookie));

            browser.Post("Account/SignIn?ReturnUrl=%2FAccount", "UserName", "admin", "Password", "admin");
            Assert.Equal(HttpStatusCode.Found, browser.Status);
            Assert.Equal("/Account", browser.Location);
            Assert.NotNull(browser.Cookie(ApplicationCookie));
            Assert.Contains("<h1>admin</h1>", browser.Get("Account"));
        }

        [Fact]
        public void A_signed_in_user_changes_the_password_and_signs_in_with_the_new_one()
        {
            var browser = Register("Secret-1");
            browser.Get("Account/Password/Change");
            browser.Post("Account/Password/Change", "OldPassword", "wrong", "Password", "Secret-2", "ConfirmPassword", "Secret-2");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("Original password invalid", browser.Page);

            browser.Post("Account/Password/Change", "OldPassword", "Secret-1", "Password", "Secret-2", "ConfirmPassword", "Secret-2");
            Assert.Equal(HttpStatusCode.Found, browser.Status);
            Assert.Equal("/Account", browser.Location);

            var again = new Browser(_site);
            again.Get("Account/SignIn");
            again.Post("Account/SignIn", "UserName", browser.UserName, "Password", "Secret-1");
            Assert.Null(again.Cookie(ApplicationCookie));
            again.Post("Account/SignIn", "UserName", browser.UserName, "Password", "Secret-2");
            Assert.NotNull(again.Cookie(ApplicationCookie));
        }

        [Fact]
        public void Registration_allowed_by_the_site_creates_the_account_and_signs_it_in()
        {
            var browser = Register("Secret-1");

            Assert.Equal(HttpStatusCode.Found, browser.Status);
            Assert.NotNull(browser.Cookie(ApplicationCookie));
            Assert.Contains("<h1>" + browser.UserName + "</h1>", browser.Get("Account"));
        }

        [Fact]
        public void A_user_who_is_not_signed_in_gets_the_confirmation_mail_for_the_address_they_give()
        {
            var email = "user" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@site.test";
            var user = new Browser(_site);
            user.Get("Account/Register");
            user.Post("Account/Register", "UserName", email, "DisplayName", "A user", "Email", email, "Password", "Secret-1", "ConfirmPassword", "Secret-1");

            var anonymous = new Browser(_site);
            anonymous.Get("Account/EmailAddress/Confirm/Send");
            anonymous.Post("Account/EmailAddress/Confirm/Send", "Email", email);
            Assert.Equal("/Account/SignIn", anonymous.Location);
            Assert.Contains(Directory.GetFiles(_site.Mail), file => File.ReadAllText(file).Contains("To: " + email));
        }

        private Browser Register(string password)
        {
            var browser = new Browser(_site) { UserName = "user" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            Assert.Contains("name=\"ConfirmPassword\"", browser.Get("Account/Register"));
            browser.Post("Account/Register", "UserName", browser.UserName, "DisplayName", "A user", "Email", "",
                "Password", password, "ConfirmPassword", password);
            return browser;
        }
    }
}
