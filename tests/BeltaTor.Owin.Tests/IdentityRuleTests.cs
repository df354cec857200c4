using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BeltaTor.Security;
using OtpNet;
using Xunit;

namespace BeltaTor.Owin.Tests
{
    /// <summary>The sign-in rules of 030 that the site's sign-in rests on.</summary>
    public class IdentityRuleTests
    {
        [Fact]
        public void Wrong_passwords_fail_and_lock_the_user_out_at_the_policy_count()
        {
            // The policy belongs to this user only; its lockout starts on the third consecutive
            // failure.
            var user = Site.CreateUser("Secret-1", policy => { policy.LockoutEnabled = true; policy.LockoutMaxFailures = 3; });

            Assert.Equal("VerificationFailure", Site.SignIn(user.UserName, "wrong").Body);
            Assert.Equal("VerificationFailure", Site.SignIn(user.UserName, "wrong").Body);
            // A success in between forgives the failures.
            Assert.Equal("Success", Site.SignIn(user.UserName, "Secret-1").Body);
            Assert.Equal("VerificationFailure", Site.SignIn(user.UserName, "wrong").Body);
            Assert.Equal("VerificationFailure", Site.SignIn(user.UserName, "wrong").Body);
            // This is the third failure in a row, which reaches LockoutMaxFailures, so the right
            // password below is refused.
            Assert.Equal("VerificationFailure", Site.SignIn(user.UserName, "wrong").Body);

            var locked = Site.SignIn(user.UserName, "Secret-1");
            Assert.Equal("LockedOut", locked.Body);
            // A locked-out sign-in sets no cookie at all.
            Assert.Empty(locked.Cookies);
            // The lockout applies to the token endpoint as well as to the cookie sign-in.
            Assert.Equal(400, Site.RequestToken(user.UserName, "Secret-1").StatusCode);
        }

        [Fact]
        public void A_policy_that_requires_two_factor_stops_the_password_sign_in_at_a_partial_identity()
        {
            var user = Site.CreateUser("Secret-1", policy => policy.TwoFactorRequired = true);

            var signIn = Site.SignIn(user.UserName, "Secret-1");
            Assert.Equal("RequiresTwoFactor", signIn.Body);
            var partial = ".AspNet." + DefaultAuthenticationTypes.PartiallyVerifiedCookie;
            // Only the partially verified cookie is set, never the application cookie.
            Assert.Equal(new[] { partial }, signIn.Cookies.Keys);
            // The partial cookie alone does not authenticate a page, so the body is empty.
            Assert.Equal("", Site.Send("GET", "/", cookies: new Dictionary<string, string> { { partial, signIn.Cookies[partial] } }).Body);

            var token = Site.RequestToken(user.UserName, "Secret-1");
            Assert.Equal(400, token.StatusCode);
            // The 400 carries the two-factor header "required", which tells the client to retry
            // with a provider and a code.
            Assert.Equal("required", token.Headers[IdentityBasicOAuthOptions.TwoFactorHeader]);
        }

        [Fact]
        public void A_taken_user_name_is_refused_with_the_messages_of_the_identity_resources()
        {
            var user = Site.CreateUser("Secret-1");

            // The upper-cased name still collides, so user-name uniqueness ignores case.
            var refused = Assert.Throws<IdentityValidationException>(() => Site.CreateUser("Secret-2", userName: user.UserName.ToUpperInvariant()));
            Assert.StartsWith("Validation errors", refused.Message);
            Assert.Equal("User name duplicate", refused.ValidationErrors.Single().ErrorMessage);
        }

        [Fact]
        public void A_totp_code_verifies_in_its_own_and_the_next_time_step_only()
        {
            // Waits out the last two seconds of a 30-second step so that `now` and the service's
            // own clock fall in the same step. At second 28 it sleeps until second 30.
            while (DateTime.UtcNow.Second % 30 > 27)
                Thread.Sleep(500);
            var key = KeyGeneration.GenerateRandomKey(20);
            var token = new SecurityToken(key);
            var reference = new Totp(key);
            var now = DateTime.UtcNow;
            Func<int, int> codeAt = steps => int.Parse(reference.ComputeTotp(now.AddSeconds(30 * steps)));

            Assert.Equal(codeAt(0), Rfc6238Service.GenerateCode(token, new Rfc6238Options()));
            Assert.True(Rfc6238Service.ValidateCode(token, codeAt(0), new Rfc6238Options()));
            // The previous step's code still verifies, but a code from two steps back does not.
            Assert.True(Rfc6238Service.ValidateCode(token, codeAt(-1), new Rfc6238Options()));
            Assert.False(Rfc6238Service.ValidateCode(token, codeAt(-2), new Rfc6238Options()));
            // A code from the next step fails by default and passes when
            // ValidationForwardAllowance is 1.
            Assert.False(Rfc6238Service.ValidateCode(token, codeAt(1), new Rfc6238Options()));
            Assert.True(Rfc6238Service.ValidateCode(token, codeAt(1), new Rfc6238Options { ValidationForwardAllowance = 1 }));
        }
    }
}
