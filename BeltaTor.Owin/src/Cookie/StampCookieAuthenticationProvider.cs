/*
 * Validates the application cookie on each request against the stored user. A missing user, or a
 * security stamp that no longer verifies, rejects the cookie and signs the user out. For a valid
 * cookie, a changed access stamp, a subclass hook or a timed claims comparison decides whether to
 * rebuild the identity from the store and reissue the cookie. The cookie's expiration is then
 * published on the OWIN context, and persistent cookies get a RememberUser claim.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Pleasant.Core;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Extensions;

namespace BeltaTor.Owin.Cookie
{
    public class StampCookieAuthenticationProvider : CookieAuthenticationProvider 
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Upper bound on how long after issue a cookie waits before the claims comparison runs;
        /// cookies with a shorter lifetime use half their lifetime instead.
        /// </summary>
        private readonly TimeSpan _claimsMismatchDetectionRate = TimeSpan.FromMinutes(5);
        /// <summary>
        /// When false, only an access stamp change or the RequiresUpdateOfAdditionalClaims hook
        /// leads to a rebuilt identity.
        /// </summary>
        private readonly bool _claimsMismatchDetection;

        public StampCookieAuthenticationProvider(bool claimsMismatchDetection)
        {
            _claimsMismatchDetection = claimsMismatchDetection;
        }

        public sealed override Task ValidateIdentity(CookieValidateIdentityContext context)
        {
            // A missing user id claim becomes Guid.Empty and is looked up like any other id.
            var userId = context.Identity.GetUserId() ?? Guid.Empty;
            var stampValue = context.Identity.FindFirstClaimValue("BeltaTor.SecurityStamp");
            var accessStampValue = context.Identity.FindFirstClaimValue("BeltaTor.AccessStamp");
            // The read scope stays open across GenerateNewIdentity, which inherits it.
            using (var scope = new ReadTransactionDataScope(RepoSource.New<IUser>()))
            {
                var userLocator = scope.Repository.SingleOrDefault<IUser>(userId);
                if (userLocator != null && userLocator.VerifySecurityStamp(stampValue))
                {
                    var regenerateIdentity = false;
                    var mismatchCheckAttempted = false;

                    // The branches are checked in order, so the timed comparison is reached only
                    // when the access stamp matches and the hook returns false.
                    if (!userLocator.VerifyAccessStamp(accessStampValue))
                    {
                        regenerateIdentity = true;

                        if (Log.IsDebugEnabled)
                            Log.Debug("Claims regeneration required because of AccessStamp update.");
                    }
                    else if (RequiresUpdateOfAdditionalClaims(context))
                    {
                        regenerateIdentity = true;
                    }
                    else if (_claimsMismatchDetection)
                    {
                        mismatchCheckAttempted = RequiresMismatchCheck(context.Properties.IssuedUtc, context.Properties.ExpiresUtc);
                    }

                    if (regenerateIdentity || mismatchCheckAttempted)
                    {
                        // On the timed path the identity is built only to compare; it replaces the
                        // cookie's identity only if ExecuteMismatchCheck finds a difference.
                        var regeneratedIdentity = GenerateNewIdentity(context);

                        if (mismatchCheckAttempted)
                        {
                            regenerateIdentity = ExecuteMismatchCheck(context.OwinContext, context.Identity, regeneratedIdentity);
                        }

                        if (regenerateIdentity)
                        {
                            context.ReplaceIdentity(regeneratedIdentity);
                            // Reissues the cookie with the rebuilt claims. Only IsPersistent is
                            // carried over from the old ticket, so its issue and expiry times are
                            // not copied.
                            context.OwinContext.Authentication.SignIn(
                                new AuthenticationProperties { IsPersistent = context.Properties.IsPersistent },
                                regeneratedIdentity
                            );
                            if (Log.IsTraceEnabled)
                            {
                                Log.Trace("Original Cookie Claims: " + StringifyClaims(context.Identity.Claims));
                                Log.Trace("Updated Claims: " + StringifyClaims(regeneratedIdentity.Claims));
                            }
                        }
                    }

                    // Read back by GetIdentityExpiration; this is the validated cookie's
                    // ExpiresUtc and may be null.
                    context.OwinContext.Set("BeltaTor.IdentityExpiration", context.Properties.ExpiresUtc);

                    if (context.Properties.IsPersistent)
                    {
                        // The claim may already be in the cookie's identity; the check keeps it
                        // from being added twice.
                        if (!context.Identity.HasClaim(x => x.Type == "BeltaTor.RememberUser"))
                        {
                            context.Identity.AddClaim(new Claim("BeltaTor.RememberUser", bool.TrueString));
                        }
                    }
                }
                else
                {
                    // Rejection drops the identity for this request, and the sign-out also clears
                    // the application cookie.
                    context.RejectIdentity();
                    context.OwinContext.Authentication.SignOut(DefaultAuthenticationTypes.ApplicationCookie);
                }
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Claims that the cookie carries besides the user's own may need a new identity on some
        /// requests; none do here.
        /// </summary>
        protected virtual bool RequiresUpdateOfAdditionalClaims(CookieValidateIdentityContext context)
        {
            // Checked only when the access stamp still verifies; an override that returns true
            // forces a rebuild and skips the timed comparison.
            return false;
        }

        /// <summary>
        /// The identity the stored user has now, built as at sign-in (within the data scope of the
        /// validation).
        /// </summary>
        protected virtual ClaimsIdentity GenerateNewIdentity(CookieValidateIdentityContext context)
        {
            using (var scope = new DataScope(RepoSource.Inherit<IUser>()))
            {
                // ValidateIdentity calls this only after the same id was found in the enclosing
                // read scope.
                var user = scope.Repository.Single<IUser>(context.Identity.GetUserId() ?? Guid.Empty);
                return context.OwinContext.GetDependencyResolver().GetInstance<IClaimsIdentityFactory>().Build(user, DefaultAuthenticationTypes.ApplicationCookie);
            }
        }

        /// <summary>
        /// Returns true when there is no issue time. Otherwise the threshold is the lesser of the
        /// rate and half the ticket's lifetime: a 6-minute cookie gives 3 minutes, a 60-minute one
        /// gives 5, and no expiry gives the rate. A comparison that finds no difference doesn't
        /// reissue the cookie, so every request past the threshold repeats the check.
        /// </summary>
        bool RequiresMismatchCheck(DateTimeOffset? issuedUtc, DateTimeOffset? expiresUtc)
        {
            if (issuedUtc == null)
                return true;

            var timespan = expiresUtc == null
                               ? _claimsMismatchDetectionRate
                               : (expiresUtc.Value - issuedUtc.Value).Ticks/2 > _claimsMismatchDetectionRate.Ticks
                                     ? _claimsMismatchDetectionRate
                                     : TimeSpan.FromTicks((expiresUtc.Value - issuedUtc.Value).Ticks/2);

            return (DateTimeOffset.UtcNow - issuedUtc.Value) > timespan;
        }

        bool ExecuteMismatchCheck(IOwinContext owinContext, ClaimsIdentity oldIdentity, ClaimsIdentity newIdentity)
        {
            // Set differences in both directions using ClaimComparer: missing claims are those
            // only the rebuilt identity has, extra claims those only the cookie has. Except also
            // collapses duplicates within one side.
            var missingClaims = newIdentity.Claims.Except(oldIdentity.Claims, new ClaimComparer()).ToList();
            var extraClaims = oldIdentity.Claims.Except(newIdentity.Claims, new ClaimComparer()).ToList();

            if (!missingClaims.Any() && !extraClaims.Any())
                return false;

            // Logged at error level, with the user name and request URI, whenever the cookie and
            // the store disagree.
            Log.ErrorFormat("Claims regeneration because mismatch detected. [{0}] {1}", oldIdentity.GetUserName(), owinContext.Request.Uri);
            if (missingClaims.Any() && Log.IsDebugEnabled)
                Log.DebugFormat("Missing Claims (added): " + StringifyClaims(missingClaims));

            if (extraClaims.Any() && Log.IsDebugEnabled)
                Log.DebugFormat("Extra Claims (removed): " + StringifyClaims(extraClaims));

            return true;
        }

        private string StringifyClaims(System.Collections.Generic.IEnumerable<Claim> claims)
        {
            // Leaves out RememberUser and sorts by type, then value, so the logs of two identities
            // line up.
            return claims.Where(x => x.Type != "BeltaTor.RememberUser").OrderBy(x => x.Type).ThenBy(x => x.Value).Select(x => string.Format("{0}: {1}", x.Type, x.Value)).StringJoin("; ");
        }

        /// <summary>
        /// Only Type, Value and Issuer are handed to Op for equality and hashing, so claims that
        /// differ in other properties count as the same.
        /// </summary>
        private class ClaimComparer : System.Collections.Generic.IEqualityComparer<Claim>
        {
            public bool Equals(Claim x, Claim y)
            {
                return Op.Equals(x, y, a => a.Type, a => a.Value, a => a.Issuer);
            }

            public int GetHashCode(Claim obj)
            {
                return Op.GetHashCode(obj.Type, obj.Value, obj.Issuer);
            }
        }
    }
}
