/*
 * Injectable factory that builds business and identity operation contexts from an OWIN request
 * context.
 */
using Pleasant.DependencyInjection;
using Microsoft.Owin;
using BelriZo.Business;


namespace BelriZo.Website
{
    [Injectable]
    public interface IBelriZoWebOperationContextProvider
    {
        IBelriZoOperationContext Build(IOwinContext context);
        IBelriZoIdentityOperationContext BuildIdentity(IOwinContext context);
    }
}
