using Microsoft.Owin;
using Owin;
using BeltaTor.Owin;
using BelriZo.Website;
using BelriZo.Website.Filters;
using BelriZo.Web.LiveDemo;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Pleasant.Autofac;

namespace BelriZo.Website
{
	/// <summary>
	/// The site's OWIN start: the container's request scopes, the Katana data protector, the anonymous data context
	/// of each request, the identity cookies (validated against the stored user's stamps), the reset users' passive
	/// cookie, the API's token endpoint and "ApplicationBasicOAuth" bearer tokens, and the live demo's middleware when
	/// its provider gives one.
	/// </summary>
	public class Startup
	{
		public void Configuration(IAppBuilder app)
		{
			var container = app.UsePleasantAutofac();
			container.Update(typeMappings => typeMappings.RegisterDataProtector(app));
			app.Use<BelriZoAnonymousDataContextMiddleware>();
			app.UseIdentityAuthentication(new IdentityAuthenticationOptions { Provider = new BelriZoStampCookieAuthenticationProvider(false) });
			app.UseCookieAuthentication(new CookieAuthenticationOptions { AuthenticationType = PermitResetUsersAttribute.AuthType, AuthenticationMode = AuthenticationMode.Passive });
			app.UseIdentityBasicOAuth(new IdentityBasicOAuthOptions());
			app.UseLiveDemoMiddleware(container.AsResolver());
		}
	}
}
