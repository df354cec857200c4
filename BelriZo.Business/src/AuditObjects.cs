/*
 * Gathers the objects involved in one audited action, together with a status, an optional usage
 * comment and extra audit data. Either constructor sets Status to Success unless another status is
 * given, and every other member stays null unless set.
 */
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class AuditObjects
    {
        public AuditStatusEnum Status { get; set; }
        public string UsageComment { get; set; }
        public AuditData AuditData { get; set; }
        public IClientConfig ClientConfig { get; set; }
        public ICredentialObject CredentialObject { get; set; }
        public ICredentialObject ParentCredentialObject { get; set; }
        public ICredObjAction CredObjAction { get; set; }
        public IPasswordProfile PasswordProfile { get; set; }
        public IRole Role { get; set; }
        public IRole SubRole { get; set; }
        public IUser User { get; set; }
        public INotification Notification { get; set; }
        public ICredentialHost CredentialHost { get; set; }
        public IUserPolicy UserPolicy { get; set; }
        public IChallengePolicy ChallengePolicy { get; set; }
        public IQuestion Question { get; set; }
        /// <summary>
        /// Nullable, so an entry can leave enrollment unset instead of reporting false.
        /// </summary>
        public bool? Enrolled { get; set; }
        public string EmailTemplate { get; set; }

        /// <summary>
        /// Sets only Status; a call with no arguments binds here rather than to the all-optional
        /// constructor, with the same result.
        /// </summary>
        public AuditObjects()
        {
            Status = AuditStatusEnum.Success;
        }

        /// <summary>
        /// Every parameter is optional, so callers pass just what applies by name, e.g. new
        /// AuditObjects(user: u, status: AuditStatusEnum.Failure) leaves all other references null.
        /// </summary>
        public AuditObjects(AuditStatusEnum? status = null,
			string usageComment = null,
			AuditData auditData = null,
			IClientConfig clientConfig = null,
			ICredentialObject credentialObject = null,
			ICredentialObject parentCredentialObject = null,
			ICredObjAction credObjAction = null,
			IPasswordProfile passwordProfile = null,
			IRole role = null,
			IRole subRole = null,
			IUser user = null,
			INotification notification = null,
			ICredentialHost credentialHost = null,
			IUserPolicy userPolicy = null,
			IChallengePolicy challengePolicy = null,
			IQuestion question = null,
			bool? enrolled = null,
			string emailTemplate = null)
        {
            // A null status falls back to Success, so only an explicit status records anything
            // else.
            Status = (status ?? AuditStatusEnum.Success);
            UsageComment = usageComment;
            AuditData = auditData;
            ClientConfig = clientConfig;
            CredentialObject = credentialObject;
            ParentCredentialObject = parentCredentialObject;
            CredObjAction = credObjAction;
            PasswordProfile = passwordProfile;
            Role = role;
            SubRole = subRole;
            User = user;
            Notification = notification;
            CredentialHost = credentialHost;
            UserPolicy = userPolicy;
            ChallengePolicy = challengePolicy;
            Question = question;
            Enrolled = enrolled;
            EmailTemplate = emailTemplate;
        }

    }
}
