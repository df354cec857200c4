/*
 * Temporarily replaces the process-wide ClaimsPrincipal.ClaimsPrincipalSelector so that
 * ClaimsPrincipal.Current returns a principal for a chosen identity. Dispose puts the previous
 * selector back, so the type is meant to be used in a using block.
 */
using System;
using System.Security.Claims;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor
{
    public class IdentityContext : IDisposable
    {
        private Func<ClaimsPrincipal> _oldSelector;

        public IdentityContext(IUser user, string authenticationType = "BeltaTor")
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // The identity is built by the IClaimsIdentityFactory resolved through Service and
            // tagged with the given authentication type.
            var factory = Service.Get<IClaimsIdentityFactory>();

            ClaimsIdentity identity = factory.Build(user, authenticationType);

            InitializeSelector(identity);
        }

        public IdentityContext(ClaimsIdentity identity)
        {
            InitializeSelector(identity);
        }

        protected void InitializeSelector(ClaimsIdentity identity)
        {
            // The current selector is saved before it is replaced so Dispose can restore it.
            // Nested contexts unwind correctly only if they are disposed in reverse order.
            _oldSelector = ClaimsPrincipal.ClaimsPrincipalSelector;

            // Even if it's null we don't want to let any other selectors take over if someone told us not to give them an identity
            identity = identity ?? new ClaimsIdentity();
            ClaimsPrincipal.ClaimsPrincipalSelector = () => new ClaimsPrincipal(identity);
        }

        private bool _isDisposed;
        public void Dispose()
        {
            // A second Dispose returns early instead of restoring again, so it cannot overwrite a
            // selector that was installed after the first Dispose.
            if (_isDisposed)
            {
                return;
            }

            ClaimsPrincipal.ClaimsPrincipalSelector = _oldSelector;
            _isDisposed = true;
        }
    }
}
