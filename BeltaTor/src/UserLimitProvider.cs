/*
 * Reports how many more users may be created. RemainingSlots returns null, meaning no limit, when
 * MaxUserLimit gives null or a negative number. The base MaxUserLimit always gives null, so only a
 * subclass can set a limit. Otherwise the code counts the TUser rows that match CountedPredicate
 * and subtracts that count, never going below zero. For example, a limit of 10 with 12 counted
 * users gives 0.
 */
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Model;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace BeltaTor
{
    public class UserLimitProvider<TUser> : IUserLimitProvider
        where TUser : class, IUser
    {
        public virtual int? MaxUserLimit(IIdentityOperationContext context)
        {
            return null;
        }

        public virtual int? RemainingSlots(IIdentityOperationContext context)
        {
            context.ThrowIfNull();
            var max = MaxUserLimit(context);
            if (!max.HasValue || max.Value < 0)
                return null;

            return CalculateRemaining(context, max.Value);
        }

        protected virtual int CalculateRemaining(IIdentityOperationContext context, int maxAllowed)
        {
            using (var scope = new DataScope(RepoSource.Inherit<TUser>()))
                return Math.Max(maxAllowed - scope.Repository.Linq<TUser>().Count(CountedPredicate), 0);
        }

        protected virtual Expression<Func<TUser, bool>> CountedPredicate
        {
            get { return user => true; }
        }
    }
}
