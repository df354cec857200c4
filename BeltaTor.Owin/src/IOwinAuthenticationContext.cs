using System;
using System.Security.Principal;
using Microsoft.Owin.Security;
using BeltaTor.Context;

namespace BeltaTor.Owin
{
    /// <summary>
    /// An identity operation context whose request signs in and out through OWIN's authentication manager.
    /// </summary>
    public interface IOwinAuthenticationContext : IIdentityOperationContext, ITransformableContext<IOwinAuthenticationContext, IIdentity>, IDisposable
    {
        IAuthenticationManager Authentication { get; }
    }
}
