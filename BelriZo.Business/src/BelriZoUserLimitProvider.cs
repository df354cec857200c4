/*
 * Reports the maximum user count straight from PasswordServerActivation.UserLimit; the operation
 * context passed in is not consulted.
 */
using BelriZo.Business.Data;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.Context;

namespace BelriZo.Business
{
    public class BelriZoUserLimitProvider : UserLimitProvider<IUser>
    {
        public override int? MaxUserLimit(IIdentityOperationContext context)
        {
            return PasswordServerActivation.UserLimit;
        }
    }
}
