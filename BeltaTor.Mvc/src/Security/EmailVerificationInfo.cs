/*
 * Template drop for email verification. CreateDrop sets Email, Token and Expires first, then calls
 * LoadCustomData, which reads those values to build an absolute ConfirmEmail link on the Account
 * controller. Derived drops can override LoadCustomData to add fields.
 */
using BeltaTor.Model;
using System;
using System.Web.Mvc;
using System.Web.Routing;

namespace BeltaTor.Mvc.Security
{
  public class EmailVerificationInfo
  {
    public string DisplayName { get; set; }
    public string Email { get; private set; }
    public string Token { get; private set; }
    public DateTimeOffset? Expires { get; private set; }
    public string ConfirmUrl { get; set; }

    protected virtual void LoadCustomData(IUser user, UrlHelper urlHelper)
    {
      if (user == null)
      {
        throw new ArgumentNullException("user");
      }

      // A blank or whitespace DisplayName falls back to the UserName.
      this.DisplayName = string.IsNullOrWhiteSpace(user.DisplayName) ? user.UserName : user.DisplayName;
      RouteValueDictionary parameters = new RouteValueDictionary();

      parameters["Area"] = string.Empty;

      parameters["Id"] = user.Id;
      parameters["Token"] = this.Token;

      if (!string.Equals(user.Email, this.Email, StringComparison.InvariantCultureIgnoreCase))
      {
        parameters["Email"] = this.Email;
      }

      // Passing the current request's scheme makes Action return an absolute URL, which an email
      // needs.
      this.ConfirmUrl = urlHelper.Action(
        "ConfirmEmail",
        "Account",
        parameters,
        urlHelper.RequestContext.HttpContext.Request.Url.Scheme);
    }

    public static T CreateDrop<T>(
      IUser user,
      string email,
      string token,
      DateTimeOffset? expires,
      UrlHelper urlHelper)
      where T : EmailVerificationInfo, new()
    {
      T retval = new T()
      {
        Email = email,
        Token = token,
        Expires = expires
      };

      // This has to run after the initializer, because LoadCustomData reads Token and Email.
      retval.LoadCustomData(user, urlHelper);

      return retval;
    }
  }
}
