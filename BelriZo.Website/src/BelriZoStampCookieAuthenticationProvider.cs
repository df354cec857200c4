/*
 * Adds an audit session to cookie authentication: the identity carries an AuditSessionId and an
 * AuditSessionExpiry claim, and an ApiAuditSession claim when one was present.
 * RequiresUpdateOfAdditionalClaims asks for the identity to be rebuilt when the base class asks
 * for it, when the expiry claim is missing or unparsable, when it has passed, or when it falls
 * inside the slide window. GenerateNewIdentity then takes the base identity and adds the session
 * claims back. An expired or unparsable session gets a new id and expiry, a session in the slide
 * window gets only a new expiry, and any other session keeps both values. Both methods share
 * ShouldExpireSession and ShouldSlideSession, so the decision and the rebuild use the same tests.
 */
using Microsoft.Owin.Security.Cookies;
using BelriZo.Business;
using Pleasant.Extensions;
using BeltaTor.Owin.Cookie;
using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace BelriZo.Website
{
    public class BelriZoStampCookieAuthenticationProvider : StampCookieAuthenticationProvider
    {
        public BelriZoStampCookieAuthenticationProvider(bool claimsMismatchDetection) : base(claimsMismatchDetection)
        {
        }

        protected override bool RequiresUpdateOfAdditionalClaims(CookieValidateIdentityContext context)
        {
            var baseRequiresUpdate = base.RequiresUpdateOfAdditionalClaims(context);
            DateTimeOffset sessionExpiry;
            // TryParse returns false for a missing (null) claim, so an identity without an expiry
            // always gets an update and a fresh session.
            if (DateTimeOffset.TryParse(context.Identity.FindFirstClaimValue("AuditSessionExpiry"), out sessionExpiry))
            {
                baseRequiresUpdate = baseRequiresUpdate || ShouldExpireSession(sessionExpiry) || ShouldSlideSession(sessionExpiry);
            } else
            {
                baseRequiresUpdate = true;
            }

            return baseRequiresUpdate;
        }

        private bool ShouldExpireSession(DateTimeOffset sessionExpiry)
        {
            // DateTimeOffset comparison uses the UTC instant, so the offset written in the claim
            // string does not change the result.
            return sessionExpiry < DateTimeOffset.UtcNow;
        }

        private bool ShouldSlideSession(DateTimeOffset sessionExpiry)
        {
            // Example: with an expiry of 10:00 and a HalfAuditSessionExpiryTimeSpan of 15 minutes,
            // this is true from 9:45 on.
            return (sessionExpiry - PasswordServerClaimValues.HalfAuditSessionExpiryTimeSpan) < DateTimeOffset.UtcNow;
        }

        protected override ClaimsIdentity GenerateNewIdentity(CookieValidateIdentityContext context)
        {
            var identity = base.GenerateNewIdentity(context);
            // These values come from the incoming identity, not from the base identity, so the old
            // session values carry across.
            var sessionId = context.Identity.FindFirstClaimValue("AuditSessionId");
            var sessionExpiry = context.Identity.FindFirstClaimValue("AuditSessionExpiry");
            DateTimeOffset parsedSessionExpiry;
            var parseResult = DateTimeOffset.TryParse(sessionExpiry, out parsedSessionExpiry);
            var apiSessionId = context.Identity.FindFirstClaimValue("ApiAuditSession");

            // Example: an expiry claim of "abc" fails to parse and gets a new session id and
            // expiry. A valid expiry inside the slide window keeps its id.
            if (!parseResult || ShouldExpireSession(parsedSessionExpiry))
            {
                sessionId = Guid.NewGuid().ToString();
                // The "O" round-trip format lets TryParse on later requests recover the exact
                // instant and offset.
                sessionExpiry = (DateTimeOffset.UtcNow + PasswordServerClaimValues.AuditSessionExpiryTimeSpan).ToString("O");
            } else if (ShouldSlideSession(parsedSessionExpiry))
            {
                sessionExpiry = (DateTimeOffset.UtcNow + PasswordServerClaimValues.AuditSessionExpiryTimeSpan).ToString("O");
            }

            var claimsToAdd = new List<Claim>
            {
                new Claim("AuditSessionId", sessionId),
                new Claim("AuditSessionExpiry", sessionExpiry)
            };

            // The ApiAuditSession claim is copied only when present, because the Claim constructor
            // rejects a null value.
            if (apiSessionId != null)
            {
                claimsToAdd.Add(new Claim("ApiAuditSession", apiSessionId));
            }

            identity.AddClaims(claimsToAdd);
            return identity;
        }
    }
}
