using System;
using System.Threading;
using BeltaTor.Model;
using BeltaTor.Owin.Tests;
using MelveTec;
using OtpNet;
using Pleasant.DependencyInjection;
using Xunit;

namespace BeltaTor.TwoFactor.Google.Tests
{
    public class GoogleAuthenticatorTests
    {
        [Fact]
        public void An_enrolled_app_code_gets_a_token_and_a_wrong_code_none()
        {
            var user = Site.CreateUser("Secret-1", policy =>
            {
                policy.TwoFactorRequired = true;
                policy.SetTwoFactorConfiguration(new GoogleAuthenticatorPolicyConfiguration("Security"));
            });
            // Keeps every code computed below inside one 30-second step. A boundary crossed
            // between computing and verifying would make a code stale.
            while (DateTime.UtcNow.Second % 30 > 27)
                Thread.Sleep(500);

            // Enrolment as the enrol page does it: a new secret from the policy, shown as an otpauth link,
            // kept when the app's first code verifies.
            Totp app;
            var provider = Service.Get<ITwoFactorProviderList>()[GoogleAuthenticator.ProviderKey];
            using (var scope = new TransactionDataScope(RepoSource.New<IUser>()))
            {
                var stored = Service.Get<IUserLocator<IUser>>().GetUser(scope.Repository, user.Id);
                var policy = stored.DirectPolicy;
                var config = policy.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(GoogleAuthenticator.ProviderKey);
                stored.SetTwoFactorConfiguration(config.Create());
                var uri = new Uri(config.GenerateUri(stored));
                Assert.Equal("otpauth://totp/Security:" + user.UserName, uri.GetLeftPart(UriPartial.Path));
                // The app's secret is the Base32 "secret" parameter of the otpauth link, read here
                // to play the app.
                app = new Totp(Base32Encoding.ToBytes(uri.Query.Split(new[] { "secret=" }, 2, StringSplitOptions.None)[1].Split('&')[0]));

                // A wrong code is refused first, and that refusal does not spoil the enrolment
                // that follows.
                Assert.False(provider.Verify(stored, policy, Wrong(app)));
                Assert.True(provider.Verify(stored, policy, app.ComputeTotp()));
                scope.FlushAndComplete();
            }

            // Without a provider and a code, the token request is refused with "required".
            Assert.Equal("required", Site.RequestToken(user.UserName, "Secret-1").Headers[Owin.IdentityBasicOAuthOptions.TwoFactorHeader]);
            Assert.Equal(400, Site.RequestToken(user.UserName, "Secret-1", GoogleAuthenticator.ProviderKey, Wrong(app)).StatusCode);
            Assert.Equal(200, Site.RequestToken(user.UserName, "Secret-1", GoogleAuthenticator.ProviderKey, app.ComputeTotp()).StatusCode);
        }

        /// <summary>A six-digit code that is neither the current nor the previous one.</summary>
        private static string Wrong(Totp app)
        {
            var code = int.Parse(app.ComputeTotp());
            var previous = int.Parse(app.ComputeTotp(DateTime.UtcNow.AddSeconds(-30)));
            // Stays six digits by wrapping. For example, code 999999 gives 000000, and if that
            // equals the previous code the result is 000001.
            var wrong = (code + 1) % 1000000;
            return (wrong == previous ? (wrong + 1) % 1000000 : wrong).ToString("D6");
        }
    }
}
