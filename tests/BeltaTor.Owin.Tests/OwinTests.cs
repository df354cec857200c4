using System.Collections.Generic;
using BeltaTor.Model;
using MelveTec;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BeltaTor.Owin.Tests
{
    /// <summary>The site's cookie and token sign-in through 034.</summary>
    public class OwinTests
    {
        /// <summary>
        /// The cookie name is ".AspNet." followed by the authentication type, as Response reads it
        /// from Set-Cookie.
        /// </summary>
        private const string ApplicationCookie = ".AspNet." + DefaultAuthenticationTypes.ApplicationCookie;

        [Fact]
        public void A_sign_in_sets_the_application_cookie_that_a_later_request_is_authenticated_with()
        {
            var user = Site.CreateUser("Secret-1");

            var signIn = Site.SignIn(user.UserName, "Secret-1");
            Assert.Equal("Success", signIn.Body);

            var later = Site.Send("GET", "/", cookies: new Dictionary<string, string> { { ApplicationCookie, signIn.Cookies[ApplicationCookie] } });
            Assert.Equal(user.UserName, later.Body);
            // Without the cookie the same page has no user and answers with an empty body.
            Assert.Equal("", Site.Send("GET", "/").Body);
        }

        [Fact]
        public void The_stamp_provider_rejects_the_cookie_once_the_security_stamp_changed_and_removes_it()
        {
            var user = Site.CreateUser("Secret-1");
            var cookies = new Dictionary<string, string> { { ApplicationCookie, Site.SignIn(user.UserName, "Secret-1").Cookies[ApplicationCookie] } };
            Assert.Equal(user.UserName, Site.Send("GET", "/", cookies: cookies).Body);

            using (var scope = new TransactionDataScope(RepoSource.New<IUser>()))
            {
                // The stamp change is committed in its own transaction before the next request
                // runs.
                scope.Repository.Single<IUser>(user.Id).Info.UpdateSecurityStamp();
                scope.FlushAndComplete();
            }

            var later = Site.Send("GET", "/", cookies: cookies);
            Assert.Equal("", later.Body);
            // The response sets the cookie to an empty value, which removes it.
            Assert.Equal("", later.Cookies[ApplicationCookie]);
        }

        [Fact]
        public void A_token_from_the_token_endpoint_authorizes_an_api_call_and_a_wrong_password_gets_none()
        {
            var user = Site.CreateUser("Secret-1");

            var granted = Site.RequestToken(user.UserName, "Secret-1");
            Assert.Equal(200, granted.StatusCode);
            var token = (string)JObject.Parse(granted.Body)["access_token"];
            Assert.Equal(user.UserName, Site.Send("GET", "/api", authorization: "Bearer " + token).Body);
            // The API client sends the token without a scheme.
            Assert.Equal(user.UserName, Site.Send("GET", "/api", authorization: token).Body);

            var refused = Site.RequestToken(user.UserName, "wrong");
            Assert.Equal(400, refused.StatusCode);
            Assert.Equal("invalid_grant", (string)JObject.Parse(refused.Body)["error"]);
            // The error body holds no access_token.
            Assert.Null(JObject.Parse(refused.Body)["access_token"]);
            // A tampered token gets a 401 challenge rather than an empty 200.
            Assert.Equal(401, Site.Send("GET", "/api", authorization: "Bearer x" + token).StatusCode);
        }
    }
}
