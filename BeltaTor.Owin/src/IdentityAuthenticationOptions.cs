using Microsoft.Owin.Security.Cookies;
using BeltaTor.Owin.Cookie;

namespace BeltaTor.Owin
{
    /// <summary>
    /// The application cookie of the site: where a request that needs a signed-in user is sent
    /// (LoginPath, with the page asked for under ReturnUrlParameter), and the provider that checks
    /// each cookie against the stored user.
    /// </summary>
    public class IdentityAuthenticationOptions : CookieAuthenticationOptions
    {
        public IdentityAuthenticationOptions()
        {
            AuthenticationType = DefaultAuthenticationTypes.ApplicationCookie;
            LoginPath = "/Account/SignIn";
            Provider = new StampCookieAuthenticationProvider(false);
        }
    }
}
