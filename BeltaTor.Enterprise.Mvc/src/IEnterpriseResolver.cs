/*
 * Injectable contract deciding, per principal, whether enterprise behaviour applies.
 */
using System.Security.Principal;
using Pleasant.DependencyInjection;

namespace BeltaTor.Enterprise.Mvc
{
    [Injectable]
    public interface IEnterpriseResolver
    {
        bool UseEnterprise(IPrincipal user);
    }
}
