/*
 * Shared claim names for reset and audit-session data, plus the audit session lifetime of one
 * hour.
 */
using System;

namespace BelriZo.Business
{
    public class PasswordServerClaimValues
    {
        public const string PasswordReset = "PasswordReset";
        public const string ResetUser = "ResetUser";
        public const string AuditSessionId = "AuditSessionId";
        public const string AuditSessionExpiry = "AuditSessionExpiry";
        public const string ApiAuditSession = "ApiAuditSession";
        public static readonly TimeSpan AuditSessionExpiryTimeSpan = new TimeSpan(1, 0, 0);
        /// <summary>
        /// Half of the lifetime, computed in ticks: 30 minutes.
        /// </summary>
        public static readonly TimeSpan HalfAuditSessionExpiryTimeSpan = TimeSpan.FromTicks(AuditSessionExpiryTimeSpan.Ticks / 2);
    }
}
