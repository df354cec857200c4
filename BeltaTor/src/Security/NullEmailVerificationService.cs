/*
 * Placeholder for when no e-mail verification is available: SendNotification and Verify ignore
 * their arguments and always throw an IdentityOperationException carrying the
 * NoEmailVerificationService resource text.
 */
using System;
using BeltaTor.Localization;

namespace BeltaTor.Security
{
    public sealed class NullEmailVerificationService : IEmailVerificationService
    {
        static IdentityOperationException Failed
        {
            get
            {
                return new IdentityOperationException(BeltaTor_Resources.NoEmailVerificationService);
            }
        }

        public void SendNotification(Guid userId, string email = null)
        {
            throw Failed;
        }

        public void Verify(Guid userId, string token, string email = null)
        {
            throw Failed;
        }
    }
}
