/*
 * Lets administrators reconnect a directory-linked user or role that reports itself as
 * disconnected to an entry in its directory. The GET actions load the object in a read scope and
 * send the browser back to the Users or Roles index when it has no directory or is not
 * disconnected. Otherwise they search the directory by the stored name: one hit shows a
 * confirmation view, and any other count goes to a select view with an import grid. The POST
 * finalize actions write the chosen unique directory id, sync from the directory in a write scope,
 * then flush. Each action body runs through HandleIdentityAction, paired with a fallback delegate
 * that also returns a redirect.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Extensions;
using MelveTec;
using BeltaTor.DirectoryServices;
using BeltaTor.Mvc.Models.Directory;
using BeltaTor.Mvc.Localization;
using BeltaTor.Model;
using Routing = System.Web.Mvc.Routing;

namespace BeltaTor.Mvc.Controllers
{
  /// <summary>
  /// Route area and permission are declared once here, so they cover every action, including the
  /// role actions whose URLs start with ~/Roles.
  /// </summary>
  [RouteArea("Users"), Permission(typeof(AdministerUserDirectoryPermission))]
  public class ReconnectionController : IdentityControllerBase
  {
    private readonly IDirectoryConnectionFactory directoryConnectionFactory;
    private readonly DirectoryImportViewModelFactory directoryImportViewModelFactory;
    private readonly IDirectoryManager directoryManager;

    /// <summary>
    /// Collects every model-state error into one HTML list and sends it as a single error alert.
    /// The messages are HTML-encoded before they go into the markup.
    /// </summary>
    private void SendValidationErrorMessage()
    {
      // The alert body opens with a line break and the CheckSchemaMappings prompt, then the error
      // bullets.
      var sb = new StringBuilder(); sb.Append("<br/>");
      sb.Append(BeltaTor_Mvc_Resources.CheckSchemaMappings); sb.Append("<br/>");
      sb.Append("<ul>");
      // Entries without errors are dropped, so the list holds only real messages, grouped by
      // model-state entry in ModelState order.
      foreach (var errors in ModelState.Select(x => new { Key = x.Key, Errors = x.Value.Errors }).Where(x => x.Errors.Any()).Select(x => x.Errors))
      {
        var errorMessages = errors.Select(e => e.ErrorMessage);
        foreach (var message in errorMessages)
          sb.AppendFormat("<li>{0}</li>", System.Web.HttpUtility.HtmlEncode(message));
      }
      sb.Append("</ul>");

      // The built markup is sent as the body of one error alert titled ValidationErrorsDuringSync,
      // not as one alert per message.
      AlertMessenger.Send(BeltaTor_Mvc_Resources.ValidationErrorsDuringSync, sb.ToString(), Pleasant.Web.Mvc.AlertMessenger.AlertMessageType.Error);
    }

    /// <summary>
    /// Dependencies are checked when the controller is constructed, so a missing registration fails
    /// here rather than partway through a request.
    /// </summary>
    public ReconnectionController(IIdentityConfigurationSource identityConfigurationSource, IIdentityMvcConfigurationSource mvcConfigSource, IDirectoryManager directoryManager, IDirectoryConnectionFactory directoryConnectionFactory, DirectoryImportViewModelFactory directoryImportViewModelFactory)
      : base(identityConfigurationSource, mvcConfigSource)
    {
      if (directoryManager == null)
        throw new ArgumentNullException("directoryManager");
      if (directoryConnectionFactory == null)
        throw new ArgumentNullException("directoryConnectionFactory");
      if (directoryImportViewModelFactory == null)
        throw new ArgumentNullException("directoryImportViewModelFactory");
      this.directoryManager = directoryManager;
      this.directoryConnectionFactory = directoryConnectionFactory;
      this.directoryImportViewModelFactory = directoryImportViewModelFactory;
    }

    /// <summary>
    /// Confirmation step for users; the same URL as ReconnectUserFinalize, which handles POST.
    /// </summary>
    [Routing.OverrideableRoute("~/Users/Manage/{id:guid}/Reconnect"), HttpGet]
    public ActionResult ReconnectUser(Guid id)
    {
      return HandleIdentityAction(() =>
      {
        using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
        {
          var user = scope.Repository.Single<IUser>(id);
          // A user with no directory cannot be reconnected; the alert names the user and the
          // lowercased resource word for "user".
          if (user.Directory == null)
          {
            AlertMessenger.Error(string.Format(BeltaTor_Mvc_Resources.ObjectNotDirectoryObject, user.UserName, BeltaTor_Mvc_Resources.User.ToLowerInvariant()));
            return RedirectToAction("Index", "Users");
          }
          //if it's not disconnected, just show the standard list
          if (!user.IsDisconnected()) return RedirectToAction("Index", "Users");

          // The schema deserialized from the directory supplies the directory field that holds
          // user names, so the search uses that field and not a fixed attribute.
          var schemaSerializer = this.directoryConnectionFactory.GetSchemaSerializer(user.Directory);
          var schema = schemaSerializer.DeserializeFrom(user.Directory);
          var query = this.directoryConnectionFactory.CreateDefaultUserQuery(user.Directory);
          // The default query's own filters are cleared first, leaving only the filter on the
          // mapped user-name field with the stored UserName.
          query.ClearFilters();
          query.AddFilter(schema.FieldMappings.UserName, user.UserName);
          var results = directoryManager.ListUsers(user.Directory, null, query);
          // Exactly one match is treated as the candidate to confirm; zero or two matches both
          // redirect to ReconnectUserSelect for this id.
          if (results.Count() == 1)
          {
            // The confirm view carries the match's UniqueDirectoryId and directory user name so
            // the finalize post can write them onto the user.
            var vm = new VMDirectory_ReconnectConfirm()
            {
              Id = id,
              UniqueDirectoryId = results.First().UniqueDirectoryId,
              ObjectName = user.DisplayName,
              DirectoryObjectName = results.First().UserName
            };
            return View(vm);
          }
          else return RedirectToAction("ReconnectUserSelect", new { Id = id });
        }
      }, () =>
      {
        return RedirectToAction("Index", "Users");
      });
    }

    [HttpGet, Routing.OverrideableRoute("~/Users/Manage/{id}/Reconnect/Select")]
    public ActionResult ReconnectUserSelect(Guid id)
    {
      return HandleIdentityAction(() =>
      {
        using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
        {
          var user = scope.Repository.Single<IUser>(id);
          if (user.Directory == null)
          {
            AlertMessenger.Error(string.Format(BeltaTor_Mvc_Resources.ObjectNotDirectoryObject, user.UserName, BeltaTor_Mvc_Resources.User.ToLowerInvariant()));
            return RedirectToAction("Index", "Users");
          }
          //if it's not disconnected, just show the standard list
          if (!user.IsDisconnected()) return RedirectToAction("Index", "Users");

          // The grid request is built from the user's directory with the ForUsersQuery selector,
          // so the schema is applied to the user query the grid searches.
          var vm = new VMDirectory_ReconnectSelect()
          {
            Id = id,
            DirectoryId = user.Directory.Id,
            GridImportRequest = directoryImportViewModelFactory.FromModel(user.Directory, importVm => importVm.ForUsersQuery),
            ObjectName = user.DisplayName
          };

          return View(vm);
        }
      }, () =>
      {
        return RedirectToAction("Index", "Users");
      });
    }

    [HttpPost, ValidateAntiForgeryToken, Routing.OverrideableRoute("~/Users/Manage/{id}/Reconnect")]
    public ActionResult ReconnectUserFinalize(VMDirectory_ReconnectFinalize request)
    {
      return HandleIdentityAction(() =>
      {
        // Unlike the GET actions this opens a writable TransactionDataScope, and the edits are
        // flushed only when FlushAndComplete is reached.
        using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
        {
          // The posted name becomes the user's UserName, so an empty one is rejected before the
          // user is loaded or changed.
          if (string.IsNullOrEmpty(request.DirectoryObjectName))
            throw new ArgumentNullException("request.DirectoryObjectName");
    
          var user = scope.Repository.Single<IUser>(request.Id);
          // Kept because UserName is overwritten below and the success message shows the name from
          // before reconnection.
          var oldUserName = user.UserName;
          // Both the unique id and the user name are replaced before SyncUser runs, so the sync
          // works with the new directory link.
          user.Info.UniqueDirectoryId = request.UniqueDirectoryId;
          user.UserName = request.DirectoryObjectName;
          // Fields and role memberships are both synced for this one user.
          directoryManager.SyncUser(user, null, syncFields: true, syncRoles: true);
          scope.FlushAndComplete();
          AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.ReconnectedToDirectory, oldUserName, user.DirectoryQualifiedName()));
        }
        // The Users area is passed explicitly in the route values for the index redirect.
        return RedirectToAction("Index", "Users", new { Area = "Users" });
      }, () =>
      {
        // On the fallback path, invalid model state is reported as one alert and the browser
        // returns to the referring page; otherwise it goes to the user index.
        if (!ModelState.IsValid)
        {
          SendValidationErrorMessage();
          return Redirect(HttpContext.Request.UrlReferrer.ToString());
        }

        return RedirectToAction("Index", "Users");
      });
    }

    /// <summary>
    /// Confirmation step for roles, mirroring ReconnectUser but searching groups.
    /// </summary>
    [HttpGet, Routing.OverrideableRoute("~/Roles/Manage/{id}/Reconnect")]
    public ActionResult ReconnectRole(Guid id)
    {
      return HandleIdentityAction(() =>
      {
        using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IRole>()))
        {
          var role = scope.Repository.Single<IRole>(id);
          if (role.Directory == null)
          {
            AlertMessenger.Error(string.Format(BeltaTor_Mvc_Resources.ObjectNotDirectoryObject, role.Name, BeltaTor_Mvc_Resources.Role.ToLowerInvariant()));
            return RedirectToAction("Index", "Roles");
          }
          //if it's not disconnected, just show the standard list
          if (!role.IsDisconnected()) return RedirectToAction("Index", "Roles");

          // Same search as for users, but with the default group query, the mapped GroupName field
          // and the role's Name.
          var schemaSerializer = directoryConnectionFactory.GetSchemaSerializer(role.Directory);
          var schema = schemaSerializer.DeserializeFrom(role.Directory);
          var query = directoryConnectionFactory.CreateDefaultGroupQuery(role.Directory);
          query.ClearFilters();
          query.AddFilter(schema.FieldMappings.GroupName, role.Name);
          var results = directoryManager.ListGroups(role.Directory, null, query);

          //only one match, therefore prompt "Is this is the right group?"
          if (results.Count() == 1)
          {
            // The confirm view shows the role's current name next to the matching group's
            // directory name.
            var vm = new VMDirectory_ReconnectConfirm()
            {
              Id = id,
              UniqueDirectoryId = results.First().UniqueDirectoryId,
              ObjectName = role.Name,
              DirectoryObjectName = results.First().Name
            };
            return View(vm);
          }
          return RedirectToAction("ReconnectRoleSelect", new { Id = id }); //show allmatches
        }
      }, () =>
      {
        return RedirectToAction("Index", "Roles");
      });
    }

    [HttpGet, Routing.OverrideableRoute("~/Roles/Manage/{id}/Reconnect/Select")]
    public ActionResult ReconnectRoleSelect(Guid id)
    {
      return HandleIdentityAction(() =>
      {
        using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IRole>()))
        {
          var role = scope.Repository.Single<IRole>(id);
          if (role.Directory == null)
          {
            AlertMessenger.Error(string.Format(BeltaTor_Mvc_Resources.ObjectNotDirectoryObject, role.Name, BeltaTor_Mvc_Resources.Role.ToLowerInvariant()));
            return RedirectToAction("Index", "Roles");
          }
          //if it's not disconnected, just show the standard list
          if (!role.IsDisconnected()) return RedirectToAction("Index", "Roles");

          var vm = new VMDirectory_ReconnectSelect()
          {
            Id = id,
            DirectoryId = role.Directory.Id,
            GridImportRequest = directoryImportViewModelFactory.FromModel(role.Directory, importVm => importVm.ForGroupsQuery),
            ObjectName = role.Name
          };
          return View(vm);
        }
      }, () =>
      {
        return RedirectToAction("Index", "Roles");
      });
    }

    /// <summary>
    /// Role finalize only replaces UniqueDirectoryId; the role name is not set from the posted
    /// DirectoryObjectName.
    /// </summary>
    [HttpPost, ValidateAntiForgeryToken, Routing.OverrideableRoute("~/Roles/Manage/{id}/Reconnect")]
    public ActionResult ReconnectRoleFinalize(VMDirectory_ReconnectFinalize request)
    {
      return HandleIdentityAction(() =>
      {
        using (var scope = new TransactionDataScope(RepoSource.Inherit<IRole>()))
        {
          var role = scope.Repository.Single<IRole>(request.Id);
          // Captured before SyncRole so the success message shows the name the role had when
          // reconnection started.
          var oldName = role.Name;
          role.UniqueDirectoryId = request.UniqueDirectoryId;
          directoryManager.SyncRole(role, null);
          // After the role itself is synced, every user of the same directory is synced with
          // syncRoles only, so memberships follow the reconnected group while user fields are left
          // alone.
          directoryManager.SyncUsers(role.Directory, null, syncFields: false, syncRoles: true);
          scope.FlushAndComplete();
          AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.ReconnectedToDirectory, oldName, role.DirectoryQualifiedName()));
        }
        return RedirectToAction("Index", "Roles", new { Area = "Users" });
      }, () =>
      {
        // The same fallback as for users: model-state errors go back to the referring page,
        // anything else to the role index.
        if (!ModelState.IsValid)
        {
          SendValidationErrorMessage();
          return Redirect(HttpContext.Request.UrlReferrer.ToString());
        }

        return RedirectToAction("Index", "Roles");
      });
    }
  }
}
