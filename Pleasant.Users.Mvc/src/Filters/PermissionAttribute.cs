/*
 * Authorizes a request when PleasantUsersMvc.HasPermission reports that the current user holds the
 * identifier given to the attribute; the HTTP context passed in is not consulted.
 */
using System.Security.Principal;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;
using MelveTec;
using Pleasant.Web.Mvc.Filters;
using Pleasant.Web.Mvc.Attributes;

namespace Pleasant.Users.Mvc.Filters
{
  public class PermissionAttribute : PermissionBaseAttribute
  {
    private string _requiredPermissionIdentifier;

    public PermissionAttribute(string requiredPermissionIdentifier)
    {
      _requiredPermissionIdentifier = requiredPermissionIdentifier;
    }

    protected override bool AuthorizeCore(HttpContextBase httpContext)
    {
      return PleasantUsersMvc.HasPermission(_requiredPermissionIdentifier);
    }
  }
}
