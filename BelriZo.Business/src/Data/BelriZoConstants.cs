/*
 * Fixed GUIDs and strings shared across setup code: default permission set ids, the private
 * credential group, the Users role, notification triggers and the default SMTP configuration, plus
 * placeholder credentials and the root folder name.
 */
using System;

namespace BelriZo.Business.Data
{
    public static class BelriZoConstants
    {
        public static readonly Guid DefaultPermSetFull = new Guid("9337DA40-8860-4037-B738-83EDDDEBD7DC");
        public static readonly Guid DefaultPermSetNone = new Guid("49F1B01B-F224-4F45-BBDC-D8CE8CFCD04F");
        public static readonly Guid DefaultPermSetRead = new Guid("C58AD37E-88A2-4FE2-ABC8-6E01D9342CBA");
        public static readonly Guid DefaultPermSetAdminFull = new Guid("622212E0-446A-40FB-A109-6049A8B08727");
        public static readonly Guid DefaultPermSetAdminFullBlock = new Guid("6FE3319C-21F0-48B0-A274-22FCCA660DE3");
        public static readonly Guid PrivateCredentialGroup = new Guid("1762DE3C-B4A3-4929-A63A-B77CCEA131A1");
        /// <summary>
        /// BelriZoIdentityInitializer creates the Users role under this id and later fetches it by
        /// the same id.
        /// </summary>
        public static readonly Guid UsersRole = new Guid("49019EC3-7A84-445E-83B0-BF411EFE466B");
        public static readonly Guid NotificationTrigger = new Guid("A54A19BF-C20E-4B56-A4EF-3A9ACADAA95F");
        public static readonly Guid DefaultSmtpConfig = new Guid("EF36A542-901B-454F-9B71-74989DB7D4D7");
        public static readonly Guid PasswordUseNotificationTrigger = new Guid("B7537F22-BFF2-4965-A5E8-B2D707D05179");

        /// <summary>
        /// These are static readonly rather than const, so other assemblies read the values at run
        /// time.
        /// </summary>
        public static readonly string DefaultPlaceholderUsername = "placeholduser%";
        public static readonly string DefaultPlaceholderPassword = "placeholdpass%";
        public static readonly string DefaultRootFolderName = "Root";
    }
}
