/*
 * Adds the acting principal to identity events; the constructor throws on null, so ActivePrincipal
 * is set on every instance.
 */
using System;
using System.Security.Principal;

namespace BeltaTor.Events
{
    public abstract class IdentityPrincipalEventBase : IdentityEventBase
    {
        public IPrincipal ActivePrincipal { get; private set; }

        protected IdentityPrincipalEventBase(IPrincipal activePrincipal)
        {
            if (activePrincipal == null)
                throw new ArgumentNullException("activePrincipal");

            ActivePrincipal = activePrincipal;
        }
    }
}
