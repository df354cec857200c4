/*
 * Holds the license's feature switches and user limits as entries of a data segment. Two limits
 * are nullable ints read with int.Parse, and the other sixteen are nullable flags read with
 * bool.Parse; every settable value is written as text through ToString. The key names are public
 * constants, so other code can refer to the same entries by name. IpFilteringPolicy has a getter
 * only.
 */
namespace BelriZo.Licensing.Segments
{
    using global::Pleasant.Licensing.Data;

    public class Features : DataSegment
    {
        /// <summary>
        /// Each key is the bare property name with no prefix, unlike the Edition. and Email. keys
        /// of the other segments; changing a constant's value changes which stored entry the
        /// property reads.
        /// </summary>
        public const string UserLimitKey = "UserLimit";
        public const string ResetUserLimitKey = "ResetUserLimit";
        public const string EditAccessLevelsKey = "EditAccessLevels";
        public const string MultiTenantDemoKey = "MultiTenantDemo";
        public const string ProxyKey = "Proxy";
        public const string GeneralADKey = "GeneralAD";
        public const string SelfServeADResetKey = "SelfServeADReset";
        public const string PasswordAutoChangerKey = "PasswordAutoChanger";
        public const string TimeLimitedAccessKey = "TimeLimitedAccess";
        public const string ForcedCommentsKey = "ForcedComments";
        public const string ClientConfigurationKey = "ClientConfiguration";
        public const string EmailNotificationsKey = "EmailNotifications";
        public const string AuditLoggingKey = "AuditLogging";
        public const string BackupRestoreKey = "BackupRestore";
        public const string EditEmailTemplatesKey = "EditEmailTemplates";
        public const string BrandingKey = "Branding";
        public const string OldBrandingKey = "OldBranding";
        public const string IpFilteringPolicyKey = "IpFilteringPolicy";

        /// <summary>
        /// Stored text that is not a whole number in the Int32 range makes int.Parse throw on read;
        /// a value written through this setter is formatted by ToString and parses back the same.
        /// </summary>
        public int? UserLimit
        {
            get { return this.NullableGetter(UserLimitKey, int.Parse); }
            set { this.NullableSetter(UserLimitKey, value, x => x.ToString()); }
        }

        /// <summary>
        /// Kept under its own key, separate from UserLimit; setting one never changes the other.
        /// </summary>
        public int? ResetUserLimit
        {
            get { return this.NullableGetter(ResetUserLimitKey, int.Parse); }
            set { this.NullableSetter(ResetUserLimitKey, value, x => x.ToString()); }
        }

        /// <summary>
        /// Every bool? feature below follows one pattern: bool.Parse on read, so only True or False
        /// in any letter case is accepted and other text throws FormatException, and ToString on
        /// write, giving True or False.
        /// </summary>
        public bool? EditAccessLevels
        {
            get { return this.NullableGetter(EditAccessLevelsKey, bool.Parse); }
            set { this.NullableSetter(EditAccessLevelsKey, value, x => x.ToString()); }
        }

        public bool? MultiTenantDemo
        {
            get { return this.NullableGetter(MultiTenantDemoKey, bool.Parse); }
            set { this.NullableSetter(MultiTenantDemoKey, value, x => x.ToString()); }
        }

        public bool? Proxy
        {
            get { return this.NullableGetter(ProxyKey, bool.Parse); }
            set { this.NullableSetter(ProxyKey, value, x => x.ToString()); }
        }

        public bool? GeneralAD
        {
            get { return this.NullableGetter(GeneralADKey, bool.Parse); }
            set { this.NullableSetter(GeneralADKey, value, x => x.ToString()); }
        }

        public bool? SelfServeADReset
        {
            get { return this.NullableGetter(SelfServeADResetKey, bool.Parse); }
            set { this.NullableSetter(SelfServeADResetKey, value, x => x.ToString()); }
        }

        public bool? PasswordAutoChanger
        {
            get { return this.NullableGetter(PasswordAutoChangerKey, bool.Parse); }
            set { this.NullableSetter(PasswordAutoChangerKey, value, x => x.ToString()); }
        }

        public bool? TimeLimitedAccess
        {
            get { return this.NullableGetter(TimeLimitedAccessKey, bool.Parse); }
            set { this.NullableSetter(TimeLimitedAccessKey, value, x => x.ToString()); }
        }

        public bool? ForcedComments
        {
            get { return this.NullableGetter(ForcedCommentsKey, bool.Parse); }
            set { this.NullableSetter(ForcedCommentsKey, value, x => x.ToString()); }
        }

        public bool? ClientConfiguration
        {
            get { return this.NullableGetter(ClientConfigurationKey, bool.Parse); }
            set { this.NullableSetter(ClientConfigurationKey, value, x => x.ToString()); }
        }

        public bool? EmailNotifications
        {
            get { return this.NullableGetter(EmailNotificationsKey, bool.Parse); }
            set { this.NullableSetter(EmailNotificationsKey, value, x => x.ToString()); }
        }

        public bool? AuditLogging
        {
            get { return this.NullableGetter(AuditLoggingKey, bool.Parse); }
            set { this.NullableSetter(AuditLoggingKey, value, x => x.ToString()); }
        }

        public bool? BackupRestore
        {
            get { return this.NullableGetter(BackupRestoreKey, bool.Parse); }
            set { this.NullableSetter(BackupRestoreKey, value, x => x.ToString()); }
        }

        public bool? EditEmailTemplates
        {
            get { return this.NullableGetter(EditEmailTemplatesKey, bool.Parse); }
            set { this.NullableSetter(EditEmailTemplatesKey, value, x => x.ToString()); }
        }

        /// <summary>
        /// Branding and OldBranding use distinct keys, so each is stored and read independently of
        /// the other.
        /// </summary>
        public bool? Branding
        {
            get { return this.NullableGetter(BrandingKey, bool.Parse); }
            set { this.NullableSetter(BrandingKey, value, x => x.ToString()); }
        }

        public bool? OldBranding
        {
            get { return this.NullableGetter(OldBrandingKey, bool.Parse); }
            set { this.NullableSetter(OldBrandingKey, value, x => x.ToString()); }
        }

        /// <summary>
        /// Read-only here: unlike every other feature, no setter is defined, so this class cannot
        /// write the entry; reading still parses the stored text with bool.Parse.
        /// </summary>
        public bool? IpFilteringPolicy
        {
            get { return this.NullableGetter(IpFilteringPolicyKey, bool.Parse); }
        }
    }
}
