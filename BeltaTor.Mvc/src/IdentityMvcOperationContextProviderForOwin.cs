/*
 * Adapts the MVC context provider to the OWIN authentication context provider contract, so OWIN
 * callers receive the same IIdentityMvcOperationContext the MVC layer builds.
 */
using System;

using Microsoft.Owin;
using BeltaTor.Owin;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// Enables injecting <see cref="IIdentityMvcOperationContextProvider"/> for OWIN's
    /// <see cref="IOwinAuthenticationContext"/>.
    /// </summary>
    public class IdentityMvcOperationContextProviderForOwin : IOwinAuthenticationContextProvider
    {
        public IdentityMvcOperationContextProviderForOwin(IIdentityMvcOperationContextProvider mvcContextProvider)
        {
            MvcContextProvider = mvcContextProvider ?? throw new ArgumentNullException(nameof(mvcContextProvider));
        }
        
        private IIdentityMvcOperationContextProvider MvcContextProvider { get; }

        /// <summary>
        /// Returning the MVC context directly works because IIdentityMvcOperationContext extends
        /// IOwinAuthenticationContext.
        /// </summary>
        public IOwinAuthenticationContext Build(IOwinContext context)
        {
            return MvcContextProvider.Build(context);
        }
    }
}
