/*
 * Response hook that only delegates to the password blocker, which replaces any password tagged on
 * the session with its placeholder.
 */
using Fiddler;
using BelriZo.Business;
using BelriZo.Proxy.PasswordBlocking;

namespace BelriZo.Proxy
{
    public class BeforeResponseHandler : IBeforeResponseHandler
    {
        readonly IPasswordBlocker _passwordBlocker;

        public BeforeResponseHandler(IPasswordBlocker passwordBlocker)
        {
            _passwordBlocker = passwordBlocker;
        }

        public void Handle(Session session)
        {
            _passwordBlocker.HidePasswordInResponse(session);
        }
    }
}
