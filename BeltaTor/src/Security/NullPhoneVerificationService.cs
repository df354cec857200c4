/*
 * Placeholder for when no phone verification is available: SendNotification and Verify ignore
 * their arguments and always throw an IdentityOperationException carrying the
 * NoPhoneVerificationService resource text.
 */
using System;
using BeltaTor.Localization;

namespace BeltaTor.Security
{
    public sealed class NullPhoneVerificationService : IPhoneVerificationService
    {
        static IdentityOperationException Failed
        {
            get
            {
                return new IdentityOperationException(BeltaTor_Resources.NoPhoneVerificationService);
            }
        }

        public void SendNotification(Guid userId, string phone = null)
        {
            throw Failed;
        }

        public void Verify(Guid userId, string token, string phone = null)
        {
            throw Failed;
        }
    }
}
