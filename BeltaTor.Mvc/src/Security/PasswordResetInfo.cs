namespace BeltaTor.Mvc.Security
{
	using System;
	using System.Security.Claims;
	using System.Web.Mvc;
	using System.Web.Routing;
	using BeltaTor.Model;

	/// <summary>
	/// Drop for password reset information
	/// </summary>
	public class PasswordResetInfo
	{
		/// <summary>
		/// Gets the display name.
		/// </summary>
		public string DisplayName { get; set; }
		/// <summary>
		/// Gets the name of the user for the reset.
		/// </summary>
		public string UserName { get; set; }
		/// <summary>
		/// Gets the email.
		/// </summary>
		public string Email { get; private set; }
		/// <summary>
		/// Gets the token.
		/// </summary>
		public string Token { get; private set; }
		/// <summary>
		/// Gets when token expires.
		/// </summary>
		public DateTimeOffset? Expires { get; private set; }
		/// <summary>
		/// Gets the reset URL.
		/// </summary>
		public string ResetUrl { get; set; }

		/// <summary>
		/// Loads data into the drop.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="urlHelper">The URL helper.</param>
		/// <exception cref="System.ArgumentNullException">user</exception>
		protected virtual void LoadCustomData(IUser user, UrlHelper urlHelper)
		{
			// user is already dereferenced in CreateDrop before this runs, so this check only
			// matters when a subclass calls it directly.
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}
			// Falls back to the user name when the display name is blank or whitespace.
			this.DisplayName = string.IsNullOrWhiteSpace(user.DisplayName) ? user.UserName : user.DisplayName;
			// An empty Area forces the root-area Account controller, so the link resolves the same
			// way from inside any area. Token must already be set, which CreateDrop does before
			// calling this.
			RouteValueDictionary routeValues = new RouteValueDictionary()
			{
				{ "Area", "" },
				{ "Id", user.Id },
				{ "Token", this.Token }
			};
			// The link reuses the current request's scheme; passing a scheme also makes Action
			// return an absolute URL, which an email needs.
			string scheme = urlHelper.RequestContext.HttpContext.Request.Url.Scheme;
			this.ResetUrl = urlHelper.Action("ResetPassword", "Account", routeValues, scheme);
		}
		
		/// <summary>
		/// Create a new, fully initialized instance.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="user"></param>
		/// <param name="token"></param>
		/// <param name="expires"></param>
		/// <param name="urlHelper"></param>
		/// <returns></returns>
		public static T CreateDrop<T>(IUser user, string token, DateTimeOffset? expires, UrlHelper urlHelper)
			where T : PasswordResetInfo, new()
		{
			T notificationInfo = new T()
			{
				UserName = user.DirectoryQualifiedName(),
				Email = user.Email,
				Token = token,
				Expires = expires
			};
			notificationInfo.LoadCustomData(user, urlHelper);
			return notificationInfo;
		}
	}
}
