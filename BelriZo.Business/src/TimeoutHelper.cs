/*
 * Looks up the login timeout in milliseconds that applies to a user, falling back to the default
 * user policy's timeout.
 */
using MelveTec;
using BeltaTor;
using BelriZo.Business.Data;
using BeltaTor.Model;
using System;
using User = BelriZo.Business.Data.User;

namespace BelriZo.Business
{
    public static class TimeoutHelper
    {
        public static double GetTimeoutMs(Guid? userId, IIdentityConfiguration iic)
        {
            using (var scope = new DataScope())
            {
                var defaultTimeout = User.GetDefaultPolicy().LoginTimeout.TotalMilliseconds;

                // A null or empty id gets the default. Otherwise the policy applied under iic is
                // looked up again by its id, and that policy's timeout is used.
                if (userId == null || userId == Guid.Empty)
                {
                    return defaultTimeout;
                }

                var user = scope.Repository.Single<Data.IUser>(userId.Value);
                var userPolicyId = user.GetAppliedPolicy<Data.IUserPolicy>(iic).Id;

                var userPolicy = scope.Repository.Single<Data.IUserPolicy>(userPolicyId);
                return userPolicy.LoginTimeout.TotalMilliseconds;

            }
        }
    }
}
