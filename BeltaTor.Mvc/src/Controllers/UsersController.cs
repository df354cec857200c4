/*
 * Serves the administrator pages for managing user accounts under the Users area: a grid with its
 * data endpoint, detail, edit and create pages, AJAX actions that change one account, and signing
 * in as another user. Each change opens a transaction scope, loads the user by id, hands the
 * change to IUserManager, then calls FlushAndComplete before building the response. Changing
 * actions pass HandleIdentityAction two delegates: the work, and a fallback that re-renders the
 * form or returns a plain AjaxAlert. The four services are set once in the constructor and are
 * never null afterwards.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Routing;

using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using BeltaTor.Model;
using BeltaTor.Mvc.Models.User;
using BeltaTor.Mvc.Localization;
using MelveTec;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using DB = MelveTec;

namespace BeltaTor.Mvc.Controllers
{
	/// <summary>
	/// The route prefix and area build paths such as Manage/{id}/Detail, and the permission GUID
	/// sits on the class, so it covers every action below.
	/// </summary>
	[RoutePrefix("Manage")]
	[RouteArea("Users")]
	[PermissionAttribute("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
	public class UsersController : IdentityControllerBase
	{
		protected IUserManager UserManager { get; private set; }

		protected BeltaTor.TwoFactor.ITwoFactorProviderList TwoFactorProviderList { get; private set; }

		protected ISignInManager SignInManager { get; private set; }

		protected BeltaTor.Security.IEmailVerificationService EmailVerificationService { get; private set; }

		/// <summary>
		/// Chains to the six-argument constructor and gets the email service from
		/// DependencyResolver.Current; if the resolver returns null, that constructor throws
		/// ArgumentNullException for emailVerificationService.
		/// </summary>
		[Obsolete("Legacy injection constructor. Use ctor with 6 arguments instead.")]
		public UsersController(
			IIdentityConfigurationSource identityConfigurationSource,
			IIdentityMvcConfigurationSource mvcConfigurationSource,
			IUserManager userManager,
			BeltaTor.TwoFactor.ITwoFactorProviderList twoFactorProviderList,
			ISignInManager signInManager)
			: this(identityConfigurationSource, mvcConfigurationSource, userManager, twoFactorProviderList, signInManager, DependencyResolver.Current.GetService<BeltaTor.Security.IEmailVerificationService>())
		{
		}

		public UsersController(
			IIdentityConfigurationSource identityConfigurationSource,
			IIdentityMvcConfigurationSource mvcConfigurationSource,
			IUserManager userManager,
			BeltaTor.TwoFactor.ITwoFactorProviderList twoFactorProviderList,
			ISignInManager signInManager,
			BeltaTor.Security.IEmailVerificationService emailVerificationService)
			: base(identityConfigurationSource, mvcConfigurationSource)
		{
			// Each service is checked before any is assigned, so a failed check leaves no
			// half-built controller.
			if (userManager == null) { throw new ArgumentNullException("userManager"); }
			if (twoFactorProviderList == null) { throw new ArgumentNullException("twoFactorProviderList"); }
			if (signInManager == null) { throw new ArgumentNullException("signInManager"); }
			if (emailVerificationService == null) { throw new ArgumentNullException("emailVerificationService"); }

			UserManager = userManager;
			TwoFactorProviderList = twoFactorProviderList;
			SignInManager = signInManager;
			EmailVerificationService = emailVerificationService;
		}

		#region Controller actions

		[OverrideableRoute("")]
		[HttpGet]
		public ActionResult Index()
		{
			ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;
			return View();
		}

		[OverrideableRoute("Read")]
		[HttpPost]
		public ActionResult Read([DataSourceRequest] DataSourceRequest request)
		{
			// Invalid binding of the grid request returns the model errors in the DataSourceResult
			// shape the grid expects, instead of rows.
			if (!ModelState.IsValid)
			{
				return Json(ModelState.ToDataSourceResult());
			}

			using (var rt = new DB.ReadTransactionDataScope(DB.RepoSource.Inherit<IUser>()))
			{
				// ToDataSourceResult applies the grid's paging, sorting and filtering to the query
				// and is called inside the scope, so the query runs while the read transaction is
				// still open.
				var queryResult = UsersReadQuery(rt.Repository, request);
				return Json(queryResult.ToDataSourceResult(request));
			}
		}

		/// <summary>
		/// Virtual and marked NonAction, so a subclass can change which rows the grid sees without
		/// the method becoming a routable action.
		/// </summary>
		[NonAction]
		protected virtual IQueryable UsersReadQuery(DB.DataRepository repo, DataSourceRequest request)
		{
			return Mvc.Models.User.VMUser_GridEntry.Query(repo);
		}

		[OverrideableRoute("{id:guid}/Detail")]
		[HttpGet]
		public ActionResult Detail(Guid id)
		{
			using (var rt = new DB.ReadTransactionDataScope(DB.RepoSource.Inherit<IUser>()))
			{
				var user = rt.Repository.Single<IUser>(id);
				var vm = VMUser_Detail.FromModel(user, IdentityConfiguration);
				ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;
				return View(vm);
			}
		}

		[OverrideableRoute("{id:guid}/Edit")]
		[HttpGet]
		public ActionResult Edit(Guid id)
		{
			using (var rt = new DB.ReadTransactionDataScope(DB.RepoSource.New<IUser>()))
			{
				var user = rt.Repository.Single<IUser>(id);
				var vm = VMUser_Edit.FromModel(user, IdentityConfiguration);
				return View(vm);
			}
		}

		[OverrideableRoute("{id:guid}/Edit")]
		[HttpPost, ValidateAntiForgeryToken]
		public ActionResult Edit(VMUser_Edit vm)
		{
			return HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope(DB.RepoSource.Inherit<IUser>()))
				{
					// Display fields are refreshed before saving, so a fallback that re-renders
					// the view after a failure shows current values next to the submitted ones.
					vm.RefreshDisplayFields(dt.Repository, IdentityConfiguration);
					var user = vm.SaveToDatabase(dt.Repository);
					UserManager.Update(user);
					// Role ids in vm.LocalRoles become IRole entities loaded in the same
					// transaction; ids with no matching role are dropped without error.
					UserManager.SetDirectRoles(user, dt.Repository.Linq<IRole>().Where(r => vm.LocalRoles.Contains(r.Id)));
					// Nothing is committed until this point, so a failure in Update or
					// SetDirectRoles leaves no partial edit.
					dt.FlushAndComplete();

					AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.Updated, user.DirectoryQualifiedName()));
					return RedirectToAction("Detail", "Users", new { area = "Users" });
				}
			},
			() =>
			{
				return View(vm);
			});
		}

		[OverrideableRoute("Create")]
		[HttpGet]
		public ActionResult Create()
		{
			using (new ReadTransactionDataScope(DB.RepoSource.Inherit<IRole>()))
			{
				// ViewBag flags tell the view which email fields to show. EmailIsRequired is true
				// if confirmation is required or the status is anything but NotRequired; for
				// example, EmailIsUserName with confirmation off still gives true.
				ViewBag.EmailIsUserName = IdentityConfiguration.EmailSupportStatus == EmailSupportStatus.EmailIsUserName;
				ViewBag.EmailIsRequired = IdentityConfiguration.EmailConfirmationRequired || IdentityConfiguration.EmailSupportStatus != EmailSupportStatus.NotRequired;
				ViewBag.CreateAnother = false;

				var vm = new VMUser_Create(IdentityConfiguration.GetInitialRoles<IRole>());
				return View(vm);
			}
		}

		[OverrideableRoute("Create")]
		[HttpPost, ValidateAntiForgeryToken]
		public ActionResult Create(VMUser_Create vm, bool createAnother)
		{
            // The ViewBag values are set again on the POST because the fallback and the
            // create-another path render the same view.
            var isEmailUserName = IdentityConfiguration.EmailSupportStatus == EmailSupportStatus.EmailIsUserName;
            ViewBag.EmailIsUserName = isEmailUserName;
			ViewBag.EmailIsRequired = IdentityConfiguration.EmailConfirmationRequired || IdentityConfiguration.EmailSupportStatus != EmailSupportStatus.NotRequired;
			ViewBag.CreateAnother = createAnother;

            // When the email serves as the user name, errors bound to UserName are discarded so
            // that field cannot block the form.
            if(isEmailUserName && ModelState.ContainsKey("UserName"))
            {
                ModelState["UserName"].Errors.Clear();
            }

			return HandleIdentityAction(() =>
			{
				IUser user;
				using (var dt = new TransactionDataScope(DB.RepoSource.Inherit<IUser>()))
				{
					user = vm.ToModel();
					UserManager.Create(user, vm.Password);
					dt.FlushAndComplete();
					AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.CreatedSuccessfully, user.UserName));
				}
				// Runs after the transaction scope has been disposed, so the notification is sent
				// only for a user already flushed and completed, and it gets that user's id.
				if (user.GetCurrentStatus(IdentityConfiguration).RequiresEmailConfirmation)
				{
					EmailVerificationService.SendNotification(user.Id);
					AlertMessenger.Info(BeltaTor_Mvc_Resources.ConfirmEmailSent, BeltaTor_Mvc_Resources.NewEmailConfirm);
				}

				if (createAnother)
				{
                    // ModelState must be cleared, because MVC HTML helpers show posted ModelState
                    // values in preference to the model, and the new empty form would otherwise
                    // show the last entry.
                    ModelState.Clear();
					var nextEmptyVm = new VMUser_Create(IdentityConfiguration.GetInitialRoles<IRole>());
					return View(nextEmptyVm);
				}
				return RedirectToAction("Index", "Users", new { area = "Users" });
			},
			() =>
			{
				return View(vm);
			});
		}

		[OverrideableRoute("{id:guid}/Enable")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult Enable(Guid id)
		{
			// HandleIdentityAction returns ActionResult; the cast throws InvalidCastException if
			// either delegate's result is not a JsonResult. The account actions below have the
			// same shape and differ only in the IUserManager call.
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(id);
					UserManager.EnableUser(user);
					dt.FlushAndComplete();
					// The "Refresh" action value sent back with the alert tells the client page to
					// reload its data. Delete sends "Delete" instead.
					return this.AjaxAlert(new { action = "Refresh" });
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		[OverrideableRoute("{id:guid}/Disable")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult Disable(Guid id)
		{
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(id);
					UserManager.DisableUser(user);
					dt.FlushAndComplete();
					return this.AjaxAlert(new { action = "Refresh" });
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		[OverrideableRoute("{id:guid}/RequiresPasswordChange/Set")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult SetRequiresPasswordChange(Guid id)
		{
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(id);
					// The flag is set on the loaded entity and then passed to UserManager.Update,
					// so the change goes through the manager rather than being flushed as a bare
					// field write.
					user.Info.RequiresPasswordChange = true;
					UserManager.Update(user);
					dt.FlushAndComplete();
					return this.AjaxAlert(new { action = "Refresh" });
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		[OverrideableRoute("{id:guid}/RequiresPasswordChange/Clear")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult ClearRequiresPasswordChange(Guid id)
		{
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(id);
					user.Info.RequiresPasswordChange = false;
					UserManager.Update(user);
					dt.FlushAndComplete();
					return this.AjaxAlert(new { action = "Refresh" });
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		[OverrideableRoute("{id:guid}/ResetLockout")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult ResetLockout(Guid id)
		{
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(id);
					UserManager.ResetLockout(user);
					dt.FlushAndComplete();
					return this.AjaxAlert(new { action = "Refresh" });
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		[OverrideableRoute("{id:guid}/Confirm")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult ConfirmRegistration(Guid id)
		{
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(id);
					UserManager.ConfirmUser(user);
					dt.FlushAndComplete();
					return this.AjaxAlert(new { action = "Refresh" });
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		[OverrideableRoute("{id:guid}/SetPassword")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult SetPassword(VMUser_SetPassword vm)
		{
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(vm.Id);
					UserManager.SetPassword(user, vm.Password);
					dt.FlushAndComplete();
					// Unlike the other AJAX actions, success is reported through AlertMessenger
					// and the AjaxAlert carries no action value, so the client is not asked to
					// refresh.
					AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.PasswordHasBeenChanged, user.DirectoryQualifiedName()));
					return this.AjaxAlert();
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		[OverrideableRoute("{id:guid}/SetRoles")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult SetRoles(VMUser_SetRoles vm)
		{
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(vm.Id);
					// The selected role entities are resolved inside this transaction and replace
					// the user's direct roles.
					UserManager.SetDirectRoles(user, vm.GetSelectedRoles(dt.Repository));
					dt.FlushAndComplete();
					return this.AjaxAlert(new { action = "Refresh" });
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		[OverrideableRoute("{id:guid}/Delete")]
		[HttpPost, ValidateAntiForgeryToken]
		public JsonResult Delete(Guid id)
		{
			return (JsonResult)HandleIdentityAction(() =>
			{
				using (var dt = new TransactionDataScope())
				{
					var user = dt.Repository.Single<IUser>(id);
					UserManager.Delete(user);
					dt.FlushAndComplete();
					return this.AjaxAlert(new { action = "Delete" });
				}
			},
			() =>
			{
				return this.AjaxAlert();
			});
		}

		/// <summary>
		/// Signs the administrator in as the chosen user, read in a plain scope that the sign-in
		/// manager's own transaction joins. RedirectToLocal handles returnUrl.
		/// </summary>
		[OverrideableRoute("{id:guid}/SignInAs")]
		[HttpPost, ValidateAntiForgeryToken]
		public RedirectResult SignInAs(Guid id, string returnUrl, bool rememberMe = false)
		{
			using (var rt = new DataScope())
			{
				var user = rt.Repository.Single<IUser>(id);
				// rememberMe defaults to false when the form does not post it.
				SignInManager.SignIn(user, rememberMe);
				return RedirectToLocal(returnUrl);
			}
		}
		#endregion
	}
}
