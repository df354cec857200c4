/*
 * Holds static settings for the users module and answers permission checks for the signed-in user.
 * Initialize copies UserOptions into the static properties and can create a master user.
 * HasPermission opens a fresh repository, finds the request's user by name and asks that user
 * about a permission identifier.
 */
using Pleasant.Users;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;
using System.Linq;
using System;

namespace Pleasant.Users.Mvc {
  public class UserOptions {
    public bool HideBackLink { get; set; }
    public bool CreateMasterUser { get; set; }
    public IEnumerable<IPermission> Permissions { get; set; }
    public string UserDetailsController { get; set; }
    /// <summary>
    /// Defaults to an empty string rather than null.
    /// </summary>
    public string UserDetailsAction { get { return _userDetailsAction; } set { _userDetailsAction = value; } } private string _userDetailsAction = "";
    public object UserDetailsRouteValues { get; set; }
  }

  public class PleasantUsersMvc {
    public static bool HideBackLink { get; private set; }
    public static string UserDetailsController { get; private set; }
    public static string UserDetailsAction { get; private set; }
    public static object UserDetailsRouteValues { get; private set; }

    public static void Initialize() {
    }
    public static void Initialize(UserOptions options) {
      Initialize();
      HideBackLink = options.HideBackLink;
      // Creates a user only when none exist yet.
      if (options.CreateMasterUser)
        CreateMasterUserIfNeeded(options.Permissions);
      UserDetailsController = options.UserDetailsController;
      UserDetailsAction = options.UserDetailsAction;
      UserDetailsRouteValues = options.UserDetailsRouteValues;
    }

    public static void CheckPermission(IPermission permission) {
      // Turns a failed check into an HTTP 403 instead of returning false.
      if (!HasPermission(permission))
        throw new HttpException(403, "Forbidden");
    }

    public static bool HasPermission(IPermission permission) {
      return HasPermission(permission.Identifier);
    }
    public static bool HasPermission(string permissionIdentifier) {
      using(var repo = new MelveTec.DataRepository()) {
        IUser user = CurrentUser(repo);
        if (user != null && user.HasPermission(permissionIdentifier))
          return true;
        return false;
      }
    }

    public static IUser CurrentUser(MelveTec.DataRepository repo) {
      if (HttpContext.Current.User == null)
        return null;
      // Comparison ignores case. If two usernames differ only by case, for example "Admin" and
      // "admin", SingleOrDefault throws.
      return repo.Linq<IUser>().SingleOrDefault(u => u.Username.ToLowerInvariant() == HttpContext.Current.User.Identity.Name.ToLowerInvariant());
    }

    public static void CreateMasterUserIfNeeded(IEnumerable<IPermission> extraPermissions) {
      if (!UserBase.AnyUsersExist()) {
        // Union removes duplicates. A null extra list counts as empty.
        var perms = Permissions.List.Union(extraPermissions ?? Enumerable.Empty<IPermission>());
        UserBase.CreateMasterUser("Administrators", perms);
      }
    }
  }
}
