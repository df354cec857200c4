/*
 * Admin pages for managing users: listing, creating, renaming, changing passwords, assigning
 * roles, setting permissions and deleting. Each GET action opens its own DataScope and loads a
 * view model for the user id it is given. Each POST action checks model state, saves through the
 * view model and then redirects or renders Index. When validation fails, the POST action refreshes
 * display-only fields and shows the form again. Grid rows for the list come from a separate grid
 * controller over the VMUserList_User view model.
 */
using System;
using System.Linq;
using MelveTec;
using System.Web.Mvc;
using BelriZo.Data;
using Pleasant.Users;
using Telerik.Web.Mvc;
using Telerik.Web.Mvc.UI;
using Pleasant.Security;
using Pleasant.Model;
using SelviTia;
using Pleasant.Users.Mvc;
using System.Collections.Generic;
using SelviTia.Mvc;
using Pleasant.Web.Mvc.Filters;
using BelriZo.Data.Enterprise;
using Pleasant.Web.Mvc.Grid;
using BelriZo.Website.Areas.Admin.Models;
using Pleasant.Users.Mvc.Filters;
using Pleasant.Registration.Mvc;
using Pleasant.Utilities;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Change;
using IUser = BelriZo.Data.IUser;
using IRole = BelriZo.Data.IRole;

namespace BelriZo.Website.Areas.Admin.Controllers
{
	/// <summary>
	/// Both controllers in this file carry the same permission identifier.
	/// </summary>
	[Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
	public class UserListController : PermissionsController
	{
		//
		// GET: /Admin/UserList/

		public ActionResult Index()
		{
			return View();
		}

		public ActionResult NewUser()
		{
			return View();
		}

		[HttpPost]
		public ActionResult SaveNewUser(VMUserList_NewUser vm)
		{
			// On a validation failure the posted model goes back to the form unchanged, so the
			// typed values and their errors are shown again.
			if (ModelState.IsValid)
			{
				using (var d = new MelveTec.DataScope())
				{
					// Check for existing user with same username
					if (d.Repository.Linq<IUser>().Any(u => u.Username == vm.Username))
					{
						// The error is keyed to the Username field so the form can show it beside
						// that input, and nothing is saved.
						ModelState.AddModelError("Username", "Username already in use.");
						return View("NewUser", (VMUserList_NewUser)vm);
					}
					
					// Saving uses the same scope as the uniqueness check just above it.
					vm.SaveAndFlushToDatabase(d.Repository);
				}
				return RedirectToAction("Index");
			}
			else
			{
				return View("NewUser", vm);
			}
		}
		
		public ActionResult EditName(Guid CurrentUserId)
		{
			using (var d = new MelveTec.DataScope())
			{
				return View(BelriZo.Website.Areas.Admin.Models.VMUserList_EditName.FromDatabaseById(d.Repository, CurrentUserId));
			}
		}
		
		[HttpPost]
		public ActionResult SaveName(VMUserList_EditName vm)
		{
			if (ModelState.IsValid)
			{
				// Unlike SaveNewUser, this save call takes no repository argument.
				vm.SaveAndFlushToDatabase();
				return RedirectToAction("Index");
			}
			else
			{
				using (var d = new MelveTec.DataScope())
				{
					// Display-only fields are reloaded from the database so the form shows them
					// again next to the validation errors.
					vm.RefreshDisplayFields(d.Repository);
					return View("EditName", vm);
				}
			}
		}
        
		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult DeleteUser(Guid CurrentUserId)
		{
			using (var d = new MelveTec.DataScope())
			{
				// Check for deleting your own user
                Pleasant.Users.IUser currentUser = PleasantUsersMvc.CurrentUser(d.Repository);
				// Ids are compared to block self-deletion, and the Index view is rendered directly
				// with the error instead of redirecting.
				if (currentUser.Id == CurrentUserId)
				{
					ModelState.AddModelError("", "You can not delete your own user");
					return View("Index");
				}

				// Look up the user
				IUser userToDelete = d.Repository.Single<IUser>(CurrentUserId);
				// An unknown id is ignored, so nothing is deleted and the action still redirects
				// to Index.
				if (userToDelete != null)
				{
					d.Repository.DeleteAndFlush(userToDelete);
				}
			}
            return RedirectToAction("Index");            
		}
		
		public ActionResult EditPassword(Guid CurrentUserId)
		{
			using (var d = new MelveTec.DataScope())
			{
				return View(BelriZo.Website.Areas.Admin.Models.VMUserList_EditPassword.FromDatabaseById(d.Repository, CurrentUserId));
			}
		}
		
		[HttpPost]
		public ActionResult SavePassword(VMUserList_EditPassword vm)
		{
			if (ModelState.IsValid)
			{
				vm.SaveAndFlushToDatabase();
				
				return RedirectToAction("Index");
			}
			else
			{
				using (var d = new MelveTec.DataScope())
				{
					// As in SaveName, display-only fields are reloaded before the form is shown
					// again.
					vm.RefreshDisplayFields(d.Repository);

					return View("EditPassword", vm);
				}
			}
		}
		
		public ActionResult EditRoles(Guid CurrentUserId)
		{
			using (var d = new MelveTec.DataScope())
			{
				VMUserList_UserRoles vm = Pleasant.Web.Mvc.ViewModel.VMBaseDynamic<VMUserList_UserRoles, IUser>.FromDatabaseById(d.Repository, CurrentUserId);
				return View(vm);
			}
		}
		
		[HttpPost]
		public ActionResult SaveRoles(VMUserList_UserRoles vm)
		{
			using (var d = new MelveTec.DataScope())
			{
                Pleasant.Users.IUser currentUser = PleasantUsersMvc.CurrentUser(d.Repository);
				IUser user = d.Repository.Single<IUser>(vm.Id);
				// The self-check runs only when the edited user is the signed-in user, and other
				// users' roles are saved without it.
				if (currentUser == user)
				{
					// Only roles assigned directly to the current user are checked for the
					// AdministerUsers permission.
					bool currentUserHasAdministerUsersPermission = currentUser.DirectRoles.Any(dr =>
					{
						return dr.AssignedPermissions.Any(ap =>
						{
							return ap.Identifier == Pleasant.Users.Permissions.AdministerUsers.Identifier;
						});
					});
					// For example, suppose the form keeps a single role without AdministerUsers
					// while the user holds it directly. The lookup then finds no granting role, so
					// the save is refused.
					List<Guid> selectedRoles = vm.Roles.Where(r => r.Selected).Select(r => r.Id).ToList();
					List<IRole> selectedRoleEntities = d.Repository.Linq<IRole>().Where(r => selectedRoles.Contains(r.Id)).ToList();
					var thisUserIsChangingTheirAdministratorRole = selectedRoleEntities.Any(r =>
					{
						return r.HasPermission(Pleasant.Users.Permissions.AdministerUsers);
					});

					
					if (currentUserHasAdministerUsersPermission && !thisUserIsChangingTheirAdministratorRole)
					{
						ModelState.AddModelError("", "You can not remove administrative privileges from yourself");
					}
				}
				if (ModelState.IsValid)
				{
					vm.SaveAndFlushToDatabase();
					// On success the Index view is rendered directly rather than redirected to.
					return View("Index");
				}
				else
				{
					vm.RefreshDisplayFields(d.Repository);
					return View("EditRoles", vm);
				}
			}
		}
		
		[ReadTransaction]
		public ActionResult EditPermissions(Guid CurrentUserId, bool? SuccessfulSave)
		{
			if (SuccessfulSave.HasValue)
			{
				// SuccessfulSave is set by the redirects in SavePermissions, and when it is absent
				// no message is shown.
				ViewBag.MessageColor = SuccessfulSave.Value ? "Green" : "Red";
				ViewBag.Message = SuccessfulSave.Value ? "Save Successful!" : "Save Failed";
			}
			using (var d = new MelveTec.DataScope())
			{
				var vm = Pleasant.Web.Mvc.ViewModel.VMBaseDynamic<VMUserList_UserPermissions, IUser>.FromDatabaseById(d.Repository, CurrentUserId);
				return View(vm);
			}
		}
		
		[HttpPost]
		[ValidateInput(false)]
		public ActionResult SavePermissions(List<TreeViewItem> TreeView_checkedNodes, Guid CurrentUserId)
		{
			if (ModelState.IsValid)
			{
				// The checked tree nodes are saved as the user's permissions through the base
				// controller. The redirect then carries a flag that EditPermissions turns into a
				// message.
				SavePermissions<IUser>(TreeView_checkedNodes, CurrentUserId);
				return RedirectToAction("EditPermissions", new { CurrentUserId = CurrentUserId, SuccessfulSave = true });
			}
			else
			{
				return RedirectToAction("EditPermissions", new { CurrentUserId = CurrentUserId, SuccessfulSave = false });
			}
		}
	}

	/// <summary>
	/// All grid behaviour for VMUserList_User rows over IUser entities comes from the generic
	/// GridController base.
	/// </summary>
	[Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
	public class UserListGridController : GridController<VMUserList_User, IUser>
	{
	}
}
