/*
 * Null object for IPasswordResetService: both operations always throw an
 * IdentityOperationException carrying NoPasswordVerificationService.
 */
using System;

using BeltaTor.Localization;

namespace BeltaTor.Security
{
    /// <summary>
    /// Null object pattern instance of IPasswordResetService.
    /// </summary>
    public sealed class NullPasswordResetService : IPasswordResetService
    {
        /// <summary>
        /// Builds a fresh exception on every access, so each throw gets its own stack trace.
        /// </summary>
        private static IdentityOperationException Failed
        {
            get { return new IdentityOperationException(BeltaTor_Resources.NoPasswordVerificationService); }
        }

        public void SendNotification(string email)
        {
            throw Failed;
        }

        public void ResetPassword(Guid userId, string token, string newPassword)
        {
            throw Failed;
        }
    }
}
