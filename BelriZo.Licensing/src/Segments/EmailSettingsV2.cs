/*
 * Keeps up to three email addresses with separate notification settings for each, all as entries
 * in a data segment. Addresses use the same keys as EmailSettings, so both classes see the same
 * address values, but each flag and yearly count sits under a key nested below its address, such
 * as Email.Address2.NumberPerYear. The Update methods let a caller pick the address by a number
 * from 1 to 3 instead of naming the property, and route each value to the matching typed property.
 */
namespace BelriZo.Licensing.Segments
{
    using global::Pleasant.Licensing.Data;

    public class EmailSettingsV2 : DataSegment
    {
        private const string EmailAddress1Key = "Email.Address1";
        private const string EmailAddress2Key = "Email.Address2";
        private const string EmailAddress3Key = "Email.Address3";
        /// <summary>
        /// The twelve per-address keys follow Email.AddressN plus the setting name, with N from 1
        /// to 3; a new per-address setting needs three keys, three properties and, to be reachable
        /// by index, another Update method.
        /// </summary>
        private const string Email1NotifySecurityAlertsKey = "Email.Address1.NotifySecurityAlerts";
        private const string Email1NotifyMajorVersionsKey = "Email.Address1.NotifyMajorVersions";
        private const string Email1NotifyMinorVersionsKey = "Email.Address1.NotifyMinorVersions";
        private const string Email1EmailsPerYearKey = "Email.Address1.NumberPerYear";
        private const string Email2NotifySecurityAlertsKey = "Email.Address2.NotifySecurityAlerts";
        private const string Email2NotifyMajorVersionsKey = "Email.Address2.NotifyMajorVersions";
        private const string Email2NotifyMinorVersionsKey = "Email.Address2.NotifyMinorVersions";
        private const string Email2EmailsPerYearKey = "Email.Address2.NumberPerYear";
        private const string Email3NotifySecurityAlertsKey = "Email.Address3.NotifySecurityAlerts";
        private const string Email3NotifyMajorVersionsKey = "Email.Address3.NotifyMajorVersions";
        private const string Email3NotifyMinorVersionsKey = "Email.Address3.NotifyMinorVersions";
        private const string Email3EmailsPerYearKey = "Email.Address3.NumberPerYear";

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

        /// <summary>
        /// Read through bool.Parse, so stored text other than True or False in any letter case,
        /// with surrounding whitespace allowed, throws a FormatException; writing uses
        /// bool.ToString, which yields True or False and so reads back unchanged.
        /// </summary>
        public bool? Email1NotifySecurityAlerts
        {
            get { return this.NullableGetter(Email1NotifySecurityAlertsKey, bool.Parse); }
            set { this.NullableSetter(Email1NotifySecurityAlertsKey, value, x => x.ToString()); }
        }

        public bool? Email1NotifyMajorVersions
        {
            get { return this.NullableGetter(Email1NotifyMajorVersionsKey, bool.Parse); }
            set { this.NullableSetter(Email1NotifyMajorVersionsKey, value, x => x.ToString()); }
        }

        public bool? Email1NotifyMinorVersions
        {
            get { return this.NullableGetter(Email1NotifyMinorVersionsKey, bool.Parse); }
            set { this.NullableSetter(Email1NotifyMinorVersionsKey, value, x => x.ToString()); }
        }

        /// <summary>
        /// Parsed with int.Parse, which throws FormatException on non-numeric text and
        /// OverflowException beyond the Int32 range; values written through ToString parse back to
        /// the same number under the same culture.
        /// </summary>
        public int? Email1EmailsPerYear
        {
            get { return this.NullableGetter(Email1EmailsPerYearKey, int.Parse); }
            set { this.NullableSetter(Email1EmailsPerYearKey, value, x => x.ToString()); }
        }

        public bool? Email2NotifySecurityAlerts
        {
            get { return this.NullableGetter(Email2NotifySecurityAlertsKey, bool.Parse); }
            set { this.NullableSetter(Email2NotifySecurityAlertsKey, value, x => x.ToString()); }
        }

        public bool? Email2NotifyMajorVersions
        {
            get { return this.NullableGetter(Email2NotifyMajorVersionsKey, bool.Parse); }
            set { this.NullableSetter(Email2NotifyMajorVersionsKey, value, x => x.ToString()); }
        }

        public bool? Email2NotifyMinorVersions
        {
            get { return this.NullableGetter(Email2NotifyMinorVersionsKey, bool.Parse); }
            set { this.NullableSetter(Email2NotifyMinorVersionsKey, value, x => x.ToString()); }
        }

        public int? Email2EmailsPerYear
        {
            get { return this.NullableGetter(Email2EmailsPerYearKey, int.Parse); }
            set { this.NullableSetter(Email2EmailsPerYearKey, value, x => x.ToString()); }
        }

        public bool? Email3NotifySecurityAlerts
        {
            get { return this.NullableGetter(Email3NotifySecurityAlertsKey, bool.Parse); }
            set { this.NullableSetter(Email3NotifySecurityAlertsKey, value, x => x.ToString()); }
        }

        public bool? Email3NotifyMajorVersions
        {
            get { return this.NullableGetter(Email3NotifyMajorVersionsKey, bool.Parse); }
            set { this.NullableSetter(Email3NotifyMajorVersionsKey, value, x => x.ToString()); }
        }

        public bool? Email3NotifyMinorVersions
        {
            get { return this.NullableGetter(Email3NotifyMinorVersionsKey, bool.Parse); }
            set { this.NullableSetter(Email3NotifyMinorVersionsKey, value, x => x.ToString()); }
        }

        public int? Email3EmailsPerYear
        {
            get { return this.NullableGetter(Email3EmailsPerYearKey, int.Parse); }
            set { this.NullableSetter(Email3EmailsPerYearKey, value, x => x.ToString()); }
        }

        /// <summary>
        /// Index 1, 2 or 3 sets the matching address; any other index, including 0, is silently
        /// ignored. The checks are separate ifs but at most one can match, so one property or none
        /// changes. For example, UpdateEmailAddress(2, value) writes only under Email.Address2.
        /// </summary>
        public void UpdateEmailAddress(int index, string value)
        {
            if(index == 1)
            {
                this.EmailAddress1 = value;
            }

            if (index == 2)
            {
                this.EmailAddress2 = value;
            }

            if (index == 3)
            {
                this.EmailAddress3 = value;
            }
        }

        /// <summary>
        /// Same index rule as UpdateEmailAddress; the bool argument is wrapped into the nullable
        /// property, so this method can set true or false but never clear a flag to null, which
        /// takes a direct property assignment.
        /// </summary>
        public void UpdateNotifySecurityAlert(int index, bool value)
        {
            if (index == 1)
            {
                this.Email1NotifySecurityAlerts = value;
            }

            if (index == 2)
            {
                this.Email2NotifySecurityAlerts = value;
            }

            if (index == 3)
            {
                this.Email3NotifySecurityAlerts = value;
            }
        }

        /// <summary>
        /// Index 1 to 3 selects which address's major-version flag is set; other indexes change
        /// nothing.
        /// </summary>
        public void UpdateNotifyMajorVersions(int index, bool value)
        {
            if (index == 1)
            {
                this.Email1NotifyMajorVersions = value;
            }

            if (index == 2)
            {
                this.Email2NotifyMajorVersions = value;
            }

            if (index == 3)
            {
                this.Email3NotifyMajorVersions = value;
            }
        }

        /// <summary>
        /// Mirrors the major-version method for minor versions, e.g. index 3 with false stores
        /// False under Email.Address3.NotifyMinorVersions.
        /// </summary>
        public void UpdateNotifyMinorVersions(int index, bool value)
        {
            if (index == 1)
            {
                this.Email1NotifyMinorVersions = value;
            }

            if (index == 2)
            {
                this.Email2NotifyMinorVersions = value;
            }

            if (index == 3)
            {
                this.Email3NotifyMinorVersions = value;
            }
        }

        /// <summary>
        /// Example: UpdateEmailsPerYear(2, 12) sets Email2EmailsPerYear, formatted by ToString as
        /// 12 under Email.Address2.NumberPerYear; the int is not range-checked here, so zero or
        /// negative counts are stored as given.
        /// </summary>
        public void UpdateEmailsPerYear(int index, int value)
        {
            if (index == 1)
            {
                this.Email1EmailsPerYear = value;
            }

            if (index == 2)
            {
                this.Email2EmailsPerYear = value;
            }

            if (index == 3)
            {
                this.Email3EmailsPerYear = value;
            }
        }
    }
}
