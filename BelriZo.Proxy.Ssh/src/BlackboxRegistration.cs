/*
 * Passes a fixed license key to the SBUtils library's global settings when Register is called.
 */
using SBUtils;

namespace BelriZo.Proxy.Ssh;

public static class BlackboxRegistration
{
    public static void Register()
    {
        __Global.SetLicenseKey("YOUR_SECUREBLACKBOX_LICENSE_KEY");
    }
}
