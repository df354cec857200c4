/*
 * Decides whether the license permits this build and whether to warn about maintenance expiry. It
 * draws on activation state from PasswordServerActivation, the build date from the registered
 * version-info service, and the creation date of the third-oldest user. IsLicenseOk combines these
 * in a fixed order of checks, and the other public members build the activation prompt text and
 * the renewal-warning flag.
 */
using System;
using System.Linq;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class RegistrationBusinessLayer
    {
        /// <summary>
        /// Days before maintenance expiry at which ShowResetRenewalWarning starts returning true.
        /// </summary>
        public static readonly int ResetRenwalWarningDays = 45;

        public string GetUpgradeMessage(bool isHtml = false)
        {
            var url = "http://brightvault.example/password-server/contact-us/";
            // With isHtml set, the contact URL becomes a bold link; otherwise it is written out as
            // plain text.
            var contact = isHtml ? string.Format("<a href='{0}'><b>contact</b></a>", url) : string.Format("visit {0} to contact", url);

            return string.Format("Your software requires activating. " 
                + "Please proceed to the License tab for further instructions.  If you have any questions {0}" 
                + " Brightvault Software.", contact);
        }

        /// <summary>
        /// Sorts the non-null creation dates in ascending order and takes the first nthOldest. For
        /// 3 the third entry is returned, and with fewer than three dated users the result is null.
        /// </summary>
        private DateTimeOffset? GetNthOldestUserCreationDate(int nthOldest)
        {
            using (var scope = new DataScope())
            {
                var userCreationDates = scope.Repository.Linq<IUser>().Where(m => m.RecordCreatedAt != null).OrderBy(m => m.RecordCreatedAt.Value).Select(m => m.RecordCreatedAt.Value).Take(nthOldest).ToList();
                if (userCreationDates.Count < nthOldest)
                {
                    return null;
                }

                return userCreationDates[nthOldest - 1];                
            }
        }

        public bool IsLicenseOk()
        {
            var buildDate = getBuildDate();

            if (PasswordServerActivation.IsNewStore)
            {
                // A null build date or a null expiry date makes the lifted comparison false, so a
                // new store is then accepted.
                if (buildDate > PasswordServerActivation.MaintenanceExpiryDate)
                {
                    return false;
                }

                return true;
            }

            if (PasswordServerActivation.HasOldLicense)
            {
                return false;
            }

            var nthUserCreationDate = GetNthOldestUserCreationDate(3);
            if (nthUserCreationDate == null)
            {
                return true;
            }

            if (buildDate == null)
            {
                return true;
            }
        
            // This point lies fourteen months after the third user's creation. Only builds made
            // after it go on to the subscription check; earlier builds pass.
            var nthUserCreationAfter14Months = nthUserCreationDate.Value.AddMonths(1).AddYears(1);

            bool isWithin3YearActivation = nthUserCreationAfter14Months < buildDate;
            if (isWithin3YearActivation == false)
            {
                return true;
            }

            var subscriptionExpiryDate = PasswordServerActivation.SubscriptionExpiryDate;
            if (subscriptionExpiryDate != null)
            {
                if (subscriptionExpiryDate.Value.Year >= 2030)
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Any exception while resolving the service or reading the date yields null, which
        /// IsLicenseOk treats as passing.
        /// </summary>
        private DateTimeOffset? getBuildDate()
        {
            try
            {
                var versionInfoProvider = Service.Get<IVersionInfoProvider>();
                return versionInfoProvider.BuildDate;                
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool ShowResetRenewalWarning()
        {
            if (PasswordServerActivation.MaintenanceExpiryDate == null)
            {
                return false;
            }

            // The cast truncates, so 45.9 days left gives 45 and warns. An already expired date
            // gives a negative count and also warns.
            var daysTilExpiry = (int)(PasswordServerActivation.MaintenanceExpiryDate.Value - DateTimeOffset.Now).TotalDays;
            return daysTilExpiry <= ResetRenwalWarningDays;
        }
    }
}
