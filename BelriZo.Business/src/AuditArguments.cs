/*
 * Holds one audit entry's related objects as plain strings, along with an enrollment flag, extra
 * audit data and a status, in parallel to AuditObjects, which holds most of the same items as
 * interface references.
 */
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class AuditArguments
    {
        public string ClientConfig { get; set; }
        public string CredentialObject { get; set; }
        public string ParentCredentialObject { get; set; }
        public string CredObjAction { get; set; }
        public string PasswordProfile { get; set; }
        public string Role { get; set; }
        public string SubRole { get; set; }
        public string User { get; set; }
        public string Notification { get; set; }
        public string CredentialHost { get; set; }
        public string UserPolicy { get; set; }
        public string ChallengePolicy { get; set; }
        public string Question { get; set; }
        /// <summary>
        /// A plain bool here, so it defaults to false, unlike the nullable Enrolled in
        /// AuditObjects.
        /// </summary>
        public bool Enrolled { get; set; }
        public string EmailTemplate { get; set; }
        public AuditData Data { get; set; }
        public AuditStatusEnum Status { get; set; }
    }
}
