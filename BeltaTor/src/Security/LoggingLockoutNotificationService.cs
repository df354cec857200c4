/*
 * Writes a lockout notice to a log at warning level instead of sending it to the recipients.
 */
namespace BeltaTor.Security
{
    using System.Collections.Generic;
    using BeltaTor.Model;
    using System;
    using Pleasant.Logging;
    using BeltaTor.Localization;

    public sealed class LoggingLockoutNotificationService : ILockoutNotificationService
    {
        readonly ILog Log;

        public LoggingLockoutNotificationService(string loggerName = null)
        {
            // A null or empty loggerName falls back to this class's own logger.
            Log = String.IsNullOrEmpty(loggerName) ? LogManager.GetCurrentClassLogger() : LogManager.GetLogger(loggerName);
        }

        public void SendNotification(IUser lockedOutUser, IEnumerable<IUser> recipients)
        {
            if (lockedOutUser == null)
            {
                throw new ArgumentNullException("lockedOutUser");
            }
            if (recipients == null)
            {
                throw new ArgumentNullException("recipients");
            }

            try
            {
                // LockoutEndDate equal to DateTimeOffset.MaxValue marks a lockout that has no end,
                // so the text for a reset or manual unlock is used instead of an expiry time.
                string lockedOutText = (lockedOutUser.Info.LockoutEndDate == DateTimeOffset.MaxValue) ?
                    BeltaTor_Resources.ResetOrManualUnlock :
                    String.Format(BeltaTor_Resources.LockoutExpiresAt, lockedOutUser.Info.LockoutEndDate);

                // Any exception from formatting or logging is swallowed, so the caller's lockout
                // handling goes on even when this notice fails.
                Log.Warn(String.Format(BeltaTor_Resources.UserLockedOutExplanation,
                        lockedOutUser.DirectoryQualifiedName(),
                        DateTimeOffset.Now,
                        lockedOutUser.Info.LockoutFailureCount,
                        lockedOutText));
            }
            catch { }

        }
    }
}
