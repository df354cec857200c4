/*
 * Decides from activation flags alone whether enterprise features apply. The user argument is
 * ignored, so every user gets the same answer.
 */
using System.Security.Principal;
using BelriZo.Business.Data;
using BeltaTor.Enterprise.Mvc;

namespace BelriZo.Website
{
    public class EnterpriseResolver : IEnterpriseResolver
    {
        public bool UseEnterprise(IPrincipal user)
        {
            return PasswordServerActivation.IsTrial || PasswordServerActivation.BulkUserActions;
        }
    }
}
