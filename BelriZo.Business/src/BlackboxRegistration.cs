/*
 * Registers a license key through __Global and exposes internal members to the TestProject1
 * assembly.
 */
using System.Runtime.CompilerServices;
using SBUtils;

[assembly: InternalsVisibleTo("TestProject1")]

namespace BelriZo.Business {
	public static class BlackboxRegistration {
	    public static void Register() {
		    __Global.SetLicenseKey(
			    "YOUR_SECUREBLACKBOX_LICENSE_KEY");
	    }
    }
}
