/*
 * Serves the user administration pages: plain views for the index, user list and role list, plus
 * form pairs where a GET action loads a view model and the matching POST action writes the
 * submitted changes and redirects. Every action requires the same permission identifier, checked
 * through PermissionAttribute. Role, sub-role and permission edits run inside a
 * DataScopeWithTransaction: the entity is loaded by id, its collection is brought in line with the
 * submitted check boxes, then SaveAndFlush and Commit persist it. New users and password changes
 * are saved by their view models.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.Routing;
using Pleasant.Extensions;
using Pleasant.Security;
using MelveTec;
using Pleasant.Users.Mvc.Filters;
using Pleasant.Users.Mvc.Models;

namespace Pleasant.Users.Mvc.Controllers
{
  public class HomeController : Controller
  {
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult Index()
    {
      return View();
    }

    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult List()
    {
      return View();
    }

    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult Roles()
    {
      return View();
    }

    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult NewUser()
    {
      return View(new VMNewUser());
    }

    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    [HttpPost()]
    public ActionResult NewUser(VMNewUser user)
    {
      // The username check runs only after the data annotations pass, so an invalid form never
      // queries the database.
      if (ModelState.IsValid)
      {
        // Both sides are lowercased, so "Alice" is rejected when "alice" already exists.
        bool usernameTaken = DataRepository.Select(r =>
          r.Linq<IUser>().Any(u => u.Username.ToLower() == user.Username.ToLower())
        );
        if (usernameTaken)
        {
          // The error is keyed to Username so the view shows it beside that field, with the
          // entered values redisplayed.
          ModelState.AddModelError("Username", "The provider username is already taken.");
          return View(user);
        }
        user.SaveAndFlushToDatabase();
        // Redirecting after the save means a browser refresh does not post the form again.
        return RedirectToAction("List");
      }
      return View(user);
    }

    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult ChangePassword(Guid userId)
    {
      // The view model is built while the scope is open, so it is complete before the scope is
      // disposed; nothing is written, so there is no Commit.
      using (var scope = new DataScopeWithTransaction())
      {
        var viewModel = VMChangePassword.FromDatabaseById(scope.Repository, userId);
        return View(viewModel);
      }
    }

    [HttpPost()]
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult ChangePassword(VMChangePassword changePassword)
    {
      if (ModelState.IsValid)
      {
        changePassword.SaveAndFlushToDatabase();
        return RedirectToAction("List");
      }
      else
      {
        // On invalid input the GET action rebuilds the view model from the database by the posted
        // Id, and the errors already in ModelState are shown with it.
        return ChangePassword(changePassword.Id);
      }
    }

    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult SelectRoles(Guid userId)
    {
      using (var scope = new DataScopeWithTransaction())
      {
        // Don't need to make a listing of all possible roles, like the permissions page
        // has, since that's already known in application code, so can just show the check boxes.
        var viewModel = VMSelectRoles.FromModel(scope.Repository.Single<IUser>(userId));
        return View(viewModel);
      }
    }

    [HttpPost()]
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult SelectRoles(Guid userId, VMSelectRoles selectRoles)
    {
      using (var scope = new DataScopeWithTransaction())
      {
        // Example: the user holds A and B, and the form checks B and C; A is removed as unchecked
        // and C is added, leaving B and C. A role missing from the posted list counts as
        // unchecked.
        var user = scope.Repository.Single<IUser>(userId);

        // toRemove holds the roles the user does not hold directly; only these are added, so a
        // checked role already held is not added twice.
        var toRemove = scope.Repository.List<IRole>().Except(user.DirectRoles);

        // Remove all roles that have been unchecked.
        user.DirectRoles.RemoveMatching(r => !selectRoles.Roles.Any(sr => sr.Selected && sr.Id == r.Id));

        // Add all roles that have been checked.
        user.DirectRoles.AddRange(toRemove.Where(r => selectRoles.Roles.Any(sr => sr.Selected && sr.Id == r.Id)));

        scope.Repository.SaveAndFlush(user);
        scope.Commit();
      }
      return RedirectToAction("List");
    }

    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult SelectSubRoles(Guid roleId)
    {
      using (var scope = new DataScopeWithTransaction())
      {
        // Don't need to make a listing of all possible roles, like the permissions page
        // has, since that's already known in application code, so can just show the check boxes.
        var viewModel = VMSelectSubRoles.FromModel(scope.Repository.Single<IRole>(roleId));
        return View(viewModel);
      }
    }

    [HttpPost()]
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult SelectSubRoles(Guid roleId, VMSelectSubRoles selectSubRoles)
    {
      using (var scope = new DataScopeWithTransaction())
      {
        var role = scope.Repository.Single<IRole>(roleId);

        // Same reconciliation as SelectRoles, applied to this role's child roles.
        var toRemove = scope.Repository.List<IRole>().Except(role.ChildRoles);

        // Remove all roles that have been unchecked.
        role.ChildRoles.RemoveMatching(r => !selectSubRoles.Roles.Any(sr => sr.Selected && sr.Id == r.Id));

        // Add all roles that have been checked.
        role.ChildRoles.AddRange(toRemove.Where(r => selectSubRoles.Roles.Any(sr => sr.Selected && sr.Id == r.Id)));

        scope.Repository.SaveAndFlush(role);
        scope.Commit();
      }
      return RedirectToAction("Roles");
    }

    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult SelectPermissions(Guid roleId)
    {
      using (var scope = new DataScopeWithTransaction())
      {
        var viewModel = VMSelectPermissions.FromModel(scope.Repository.Single<IRole>(roleId));
        return View(viewModel);
      }
    }

    [HttpPost()]
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult SelectPermissions(Guid roleId, VMSelectPermissions selectPermissions)
    {
      using (var scope = new DataScopeWithTransaction())
      {
        var role = scope.Repository.Single<IRole>(roleId);

        // Candidates come from PermissionSetupScope.AvailablePermissions, not the repository, and
        // form entries match by Identifier, so only available permissions can be added.
        var toRelease = PermissionSetupScope.AvailablePermissions.Except(role.Permissions);

        // Release all permissions not in the list.
        role.Permissions.RemoveMatching(p => !selectPermissions.Permissions.Any(sp => sp.Selected && sp.Identifier == p.Identifier));

        // Add all permissions that have been checked.
        role.Permissions.AddRange(toRelease
          .Where(p => selectPermissions.Permissions.Any(sp => sp.Selected && sp.Identifier == p.Identifier))
        );

        scope.Repository.SaveAndFlush(role);
        scope.Commit();
      }
      return RedirectToAction("Roles");
    }
    
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public ActionResult ViewDetails(Guid userId)
    {
      // Copies the configured route values and adds userId; Add throws if those values already
      // contain a userId key.
      var routeValues = new RouteValueDictionary(PleasantUsersMvc.UserDetailsRouteValues);
      routeValues.Add("userId", userId);
      return RedirectToAction(PleasantUsersMvc.UserDetailsAction, PleasantUsersMvc.UserDetailsController, routeValues);
    }
  }
}
