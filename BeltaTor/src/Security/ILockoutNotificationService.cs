/*
 * Contract, injectable zero or more times, for notifying recipients that a user is locked out.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.Security
{
    [Injectable(InjectableCardinality.ZeroOrMany)]
    public interface ILockoutNotificationService
    {
        void SendNotification(IUser lockedOutUser, IEnumerable<IUser> recipients);
    }
}
