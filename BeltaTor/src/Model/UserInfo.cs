/*
 * Extends the base user so that some property changes renew stamps the base keeps: changing
 * AdditionalClaimsData renews the access stamp, and unconfirming a registration renews the
 * security stamp.
 */
using MelveTec;

namespace BeltaTor.Model
{
    public class UserInfo : UserInfoBase
    {
        public override string AdditionalClaimsData
        {
            get { return base.AdditionalClaimsData; }
            set
            {
                // This compares against the old value before it is overwritten, so assigning an
                // identical value leaves the access stamp unchanged.
                if (value != base.AdditionalClaimsData) {
                    UpdateAccessStamp();
                }
                base.AdditionalClaimsData = value;
            }
        }


        public override bool RegistrationConfirmed
        {
            get
            {
                return base.RegistrationConfirmed;
            }

            set
            {
                // When a user that was registered is set to be not registered, the security
                // stamp is renewed.

                if (base.RegistrationConfirmed && !value) {
                    UpdateSecurityStamp();
                }

                base.RegistrationConfirmed = value;
            }
        }

        public UserInfo()
        {
        }
    }
}
