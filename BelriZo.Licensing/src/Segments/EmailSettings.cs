/*
 * Keeps notification settings for up to three email addresses in a data segment: addresses are
 * plain strings, while the three notify flags and the yearly count are stored as text, converted
 * with bool.Parse or int.Parse when read and with ToString when written. The flags and the count
 * here apply to all three addresses together.
 */
namespace BelriZo.Licensing.Segments
{
    using global::Pleasant.Licensing.Data;

    public class EmailSettings : DataSegment
    {
        private const string EmailAddress1Key = "Email.Address1";
        private const string EmailAddress2Key = "Email.Address2";
        private const string EmailAddress3Key = "Email.Address3";
        /// <summary>
        /// These notify keys carry no address number, unlike the per-address keys of
        /// EmailSettingsV2, so values written here are not read by that class's per-address
        /// properties, while the three address keys are the same strings in both classes.
        /// </summary>
        private const string NotifySecurityAlertsKey = "Email.NotifySecurityAlerts";
        private const string NotifyMajorVersionsKey = "Email.NotifyMajorVersions";
        private const string NotifyMinorVersionsKey = "Email.NotifyMinorVersions";
        private const string EmailsPerYearKey = "Email.NumberPerYear";

        public string EmailAddress1
        {
            get { return this.Getter(EmailAddress1Key, x => x); }
            set { this.Setter(EmailAddress1Key, value); }
        }

        public string EmailAddress2
        {
            get { return this.Getter(EmailAddress2Key, x => x); }
            set { this.Setter(EmailAddress2Key, value); }
        }

        public string EmailAddress3
        {
            get { return this.Getter(EmailAddress3Key, x => x); }
            set { this.Setter(EmailAddress3Key, value); }
        }

        public bool? NotifySecurityAlerts
        {
            get { return this.NullableGetter(NotifySecurityAlertsKey, bool.Parse); }
            set { this.NullableSetter(NotifySecurityAlertsKey, value, x => x.ToString()); }
        }

        public bool? NotifyMajorVersions
        {
            get { return this.NullableGetter(NotifyMajorVersionsKey, bool.Parse); }
            set { this.NullableSetter(NotifyMajorVersionsKey, value, x => x.ToString()); }
        }

        public bool? NotifyMinorVersions
        {
            get { return this.NullableGetter(NotifyMinorVersionsKey, bool.Parse); }
            set { this.NullableSetter(NotifyMinorVersionsKey, value, x => x.ToString()); }
        }

        public int? EmailsPerYear
        {
            get { return this.NullableGetter(EmailsPerYearKey, int.Parse); }
            set { this.NullableSetter(EmailsPerYearKey, value, x => x.ToString()); }
        }
    }
}
