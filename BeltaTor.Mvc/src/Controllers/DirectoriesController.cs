/*
 * Serves the admin pages for user directories. It lists them in a grid, creates one from a named
 * template, edits and deletes them, browses and imports directory users and groups, and syncs a
 * whole directory, a single user or a single role. Each write action opens a data scope, calls
 * IDirectoryManager, then calls FlushAndComplete before building its result, so a throw before
 * that point leaves the scope uncompleted. Most actions pass HandleIdentityAction a main delegate
 * and a second delegate that re-renders a form or returns an AJAX alert payload. Optional
 * directory credentials come from a username and password in the request, built the same way in
 * every import and sync path.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Microsoft.CSharp.RuntimeBinder;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using BeltaTor.Mvc.Models.Directory;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.AlertMessenger;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Controllers
{
    /// <summary>
    /// Class-level attributes apply to every action. Routes resolve under the Users area with a
    /// Directories prefix, and all of them carry the AdministerUserDirectoryPermission requirement.
    /// </summary>
    [RoutePrefix("Directories")]
    [RouteArea("Users")]
    [Permission(typeof(AdministerUserDirectoryPermission))]
    public class DirectoriesController : IdentityControllerBase
    {
        /// <summary>
        /// Performs the saves, deletes, imports and syncs; it is the only dependency the
        /// constructor rejects when null.
        /// </summary>
        protected IDirectoryManager DirectoryManager { get; private set; }

        /// <summary>
        /// Lists the available connection types for Index and builds default directories from a
        /// template identifier for Create.
        /// </summary>
        private readonly IDirectoryConnectionFactory directoryConnectionFactory;
        /// <summary>
        /// Builds the view model for the ImportUsers and ImportGroups pages.
        /// </summary>
        private readonly DirectoryImportViewModelFactory directoryImportViewModelFactory;

        public DirectoriesController(IIdentityConfigurationSource identityConfigSource, IIdentityMvcConfigurationSource mvcConfigSource, IDirectoryManager directoryManager, IDirectoryConnectionFactory directoryConnectionFactory, DirectoryImportViewModelFactory directoryImportViewModelFactory)
            : base(identityConfigSource, mvcConfigSource)
        {
            // Only directoryManager is null-checked here; the two factories are stored as given
            // and first dereferenced when Index, Create or an import page runs.
            if (directoryManager == null)
                throw new ArgumentNullException("directoryManager");

            this.DirectoryManager = directoryManager;
            this.directoryConnectionFactory = directoryConnectionFactory;
            this.directoryImportViewModelFactory = directoryImportViewModelFactory;
        }

        #region Main Views

        //Index
        [HttpGet]
        [OverrideableRoute("")]
        public ActionResult Index()
        {
            // The view offers one create option per connection type the factory reports.
            var vm = new Models.Directory.IndexModel
                {
                    ConnectionTypes = directoryConnectionFactory.AvailableConnectionTypes,
                };

            // Directory support status goes through ViewBag rather than the model, as it does on
            // every page of this controller that renders a view.
            ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;


            return View(vm);
        }

        [HttpPost]
        [OverrideableRoute("Read")]
        public JsonResult Read([DataSourceRequest]DataSourceRequest request)
        {
            // An invalid request returns the model errors as a data source result, so the grid
            // receives them instead of rows.
            if (!this.ModelState.IsValid)
            {
                return this.Json(ModelState.ToDataSourceResult());
            }

            // The query is built and executed inside the read scope, because ToDataSourceResult
            // enumerates it before the scope is disposed.
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserDirectory>()))
            {
                return this.Json(DirectoryReadQuery(scope.Repository, request).ToDataSourceResult(request));
            }
        }

        /// <summary>
        /// Override point for the grid's base query; the request parameter is not used here, but an
        /// override receives it too.
        /// </summary>
        [NonAction]
        protected virtual IQueryable DirectoryReadQuery(DataRepository repo, DataSourceRequest request)
        {
            // Projects IUserDirectory rows to VMDirectory_GridEntry; the query stays unexecuted
            // until Read applies the grid's paging, sorting and filtering.
            var query = VMBaseDynamic<VMDirectory_GridEntry, IUserDirectory>.Query(repo, null);

            return query;
        }

        #endregion Main Views

        #region Create

        // Create
        [HttpGet]
        [OverrideableRoute("Create/{identifier}")]
        public ActionResult Create(string identifier)
        {
            // The template identifier is kept in ViewBag so the form can send it back as the
            // template route value of the POST Create.
            ViewBag.Template = identifier;
            ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;
            ViewBag.AllowDirectoryUserPasswordChanges = IdentityConfiguration.AllowDirectoryUserPasswordChanges;
            ViewBag.ManualConfirmationRequired = IdentityConfiguration.ManualConfirmationRequired;

            // The second delegate redirects to the directory list rather than showing an empty
            // form.
            return HandleIdentityAction(() =>
                {
                    IUserDirectory modelInstance;

                    try
                    {
                        // A NotImplementedException here means the factory has no template for the
                        // identifier; it is rethrown as an IdentityOperationException with a
                        // localized message, keeping the original as the inner exception.
                        modelInstance = directoryConnectionFactory.CreatDefaultUserDirectory(identifier);
                    }
                    catch (NotImplementedException ex)
                    {
                        throw new IdentityOperationException(Localization.BeltaTor_Mvc_Resources.UnknownDirectoryTemplateType, ex);
                    }

                    // The new, unsaved model is wrapped in the edit view model, so Create and Edit
                    // share the VMDirectory_Edit form.
                    return View(VMBaseDynamic<VMDirectory_Edit, IUserDirectory>.FromModel(modelInstance));
                },
                () => RedirectToAction("Index", "Directories", new { area = "Users" }));
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        [OverrideableRoute("Create/{template}")]
        public ActionResult Create(VMDirectory_Edit vm, string template)
        {
            // With default credentials on, the posted username and password may be blank, so their
            // required errors are dropped before the save is attempted.
            if (vm.AllowDefaultCredentials)
            {
                // remove the required validators for this case
                ModelState["Username"].Errors.Clear();
                ModelState["Password"].Errors.Clear();
            }

            return HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserDirectory>())) 
                {
                    // ToModel builds a fresh directory from the form, whereas Edit merges into the
                    // stored row through SaveToDatabase.
                    DirectoryManager.Save(vm.ToModel());
                    // Runs only after Save returns, so a failing save never completes the
                    // transaction.
                    scope.FlushAndComplete();
                }

                return RedirectToAction("Index", "Directories", new { area = "Users" });
            },
            () =>
            {
                // These ViewBag values are set again because the re-rendered form needs the same
                // data the GET action supplied.
                ViewBag.Template = template;
                ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;
                ViewBag.AllowDirectoryUserPasswordChanges = IdentityConfiguration.AllowDirectoryUserPasswordChanges;
                ViewBag.ManualConfirmationRequired = IdentityConfiguration.ManualConfirmationRequired;

                // Applies only when a password was actually typed; an empty or absent attempted
                // value gets no extra error.
                if (ModelState["Password"] != null && ModelState["Password"].Value != null && !string.IsNullOrEmpty(ModelState["Password"].Value.AttemptedValue))
                {
                    ModelState.AddModelError("Password", Localization.BeltaTor_Mvc_Resources.PasswordNotSavedReenter);
                    // The form is re-rendered without the typed password, and the added error
                    // tells the user to type it again.
                    vm.Password = null;
                    // dumb hack. what happens is the model gets populated with what was typed into the password box, and because it's a password box it won't fill back in. To be able to save and retry when a validation happens we clear the attempted value
                    ModelState["Password"].Value = new ValueProviderResult(null, null, System.Globalization.CultureInfo.CurrentUICulture);
                }

                // Returns the posted model so every other field the user entered is kept.
                return View(vm);
            });
        }

        #endregion

        #region Edit
        // Edit
        [HttpGet]
        [OverrideableRoute("{id}/Edit")]
        public ActionResult Edit(Guid id)
        {
            // A read scope is enough because the GET only loads the directory for display.
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserDirectory>())) {
                ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;
                ViewBag.AllowDirectoryUserPasswordChanges = IdentityConfiguration.AllowDirectoryUserPasswordChanges;
                ViewBag.ManualConfirmationRequired = IdentityConfiguration.ManualConfirmationRequired;
            
                // Loads the directory named by the route id and maps it into the edit view model.
                return View(VMBaseDynamic<VMDirectory_Edit, IUserDirectory>.FromDatabaseById(scope.Repository, id));
            }
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        [OverrideableRoute("{id}/Edit")]
        public ActionResult Edit(VMDirectory_Edit vm)
        {
            // There are three cases. Default credentials clears both required errors. A typed
            // username clears only the password error, so the username rules still apply. With
            // neither, both required rules stay in force.
            if (vm.AllowDefaultCredentials)
            {
                // remove the required validators for this case
                ModelState["Username"].Errors.Clear();
                ModelState["Password"].Errors.Clear();
            }
            else if (!string.IsNullOrEmpty(vm.Username))
            {
                // if the current user is overriding the default (IAS has a user, but has a credential provider that doesn't require a user), we still want the username validators
                ModelState["Password"].Errors.Clear();
            }

            return HandleIdentityAction(() => 
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserDirectory>())) 
                {
                    // SaveToDatabase uses this scope's repository and returns the entity that
                    // DirectoryManager then saves inside the same scope.
                    var saveModel = vm.SaveToDatabase(scope.Repository);
                    DirectoryManager.Save(saveModel);
                    scope.FlushAndComplete();
                }

                return RedirectToAction("Index", "Directories", new { area = "Users" });
            },
                () =>
                {
                    // Same re-render path as Create, minus the template, since Edit's route
                    // carries the id instead.
                    ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;
                    ViewBag.AllowDirectoryUserPasswordChanges = IdentityConfiguration.AllowDirectoryUserPasswordChanges;
                    ViewBag.ManualConfirmationRequired = IdentityConfiguration.ManualConfirmationRequired;
                    
                    if (ModelState["Password"] != null && ModelState["Password"].Value != null && !string.IsNullOrEmpty(ModelState["Password"].Value.AttemptedValue))
                    {
                        ModelState.AddModelError("Password", Localization.BeltaTor_Mvc_Resources.PasswordNotSavedReenter);
                        vm.Password = null;
                        // dumb hack. what happens is the model gets populated with what was typed into the password box, and because it's a password box it won't fill back in. To be able to save and retry when a validation happens we clear the attempted value
                        ModelState["Password"].Value = new ValueProviderResult(null, null, System.Globalization.CultureInfo.CurrentUICulture);
                    }

                    return View(vm);
                });
        }
        #endregion Edit

        #region Delete
        // Delete
        [ValidateAntiForgeryToken]
        [HttpPost]
        [OverrideableRoute("{id:guid}/Delete")]
        public JsonResult Delete(Guid id)
        {
            // HandleIdentityAction returns ActionResult. Both delegates return AjaxAlert results,
            // which the cast relies on being JsonResult.
            return (JsonResult)HandleIdentityAction(() =>
            {
                // Unlike the other scopes here, this one is opened without a repository source for
                // IUserDirectory.
                using (var scope = new TransactionDataScope())
                {
                    var model = scope.Repository.Single<IUserDirectory>(id);
                    DirectoryManager.Delete(model);
                    scope.FlushAndComplete();
                    // The Refresh action is sent only after the delete is flushed; the second
                    // delegate sends the alerts alone.
                    return AjaxAlert(new { Action = "Refresh" });
                }
            }
            ,
            () => AjaxAlert(null));
        }

        #endregion delete

        #region DirectoryObjects

        /// <summary>
        /// ImportUsers and ImportGroups differ only in which schema action of the import view model
        /// they pass along.
        /// </summary>
        [HttpGet]
        [OverrideableRoute("{id}/Import/Users")]
        public ActionResult ImportUsers(Guid id)
        {
            return ImportDirectoryView(id, vm => vm.ForUsersQuery);
        }

        [HttpGet]
        [OverrideableRoute("{id}/Import/Groups")]
        public ActionResult ImportGroups(Guid id)
        {
            return ImportDirectoryView(id, vm => vm.ForGroupsQuery);
        }

        /// <summary>
        /// The selector receives the view model and returns one of its
        /// Action&lt;DirectorySchema&gt; members. The factory gets the selector rather than the
        /// action, so the choice binds to the view model the factory creates.
        /// </summary>
        [NonAction]
        protected virtual ActionResult ImportDirectoryView(Guid id, Func<VMDirectory_Import, Action<DirectorySchema>> applySchemaFunctionSelector)
        {
            // A plain DataScope, not a transaction scope, since the page only reads the directory.
            using (var scope = new DataScope(RepoSource.Inherit<IUserDirectory>()))
            {

                ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;

                var directory = scope.Repository.Single<IUserDirectory>(id);

                // The view gets the factory's model built from the loaded directory and the chosen
                // schema selector.
                return View(directoryImportViewModelFactory.FromModel(directory, applySchemaFunctionSelector));
            }
        }


        /// <summary>
        /// Shared import routine. T is the per-object result type, and importFunc receives the
        /// loaded directory, the optional credentials and the requested unique directory ids.
        /// </summary>
        [NonAction]
        protected virtual JsonResult ImportDirectoryObjects<T>(VMDirectory_ImportRequest request, Func<IUserDirectory, DirectoryCredentials, IEnumerable<string>, IEnumerable<T>> importFunc)
            where T : DirectoryImportResult
        {
            return (JsonResult)HandleIdentityAction(() =>
            {
                // Credentials stay null when no username is sent; a password without a username is
                // ignored.
                DirectoryCredentials credentials = null;

                // if the username is being specified, there's a password too
                if (!string.IsNullOrWhiteSpace(request.UserName))
                {
                    credentials = new DirectoryCredentials(request.UserName, request.Password);
                }

                IEnumerable<T> result;

                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserDirectory>()))
                {
                    var repo = scope.Repository;

                    var directory = repo.Single<IUserDirectory>(request.Id);

                    // The import runs inside the transaction so its changes are flushed with it;
                    // the results are read only afterwards.
                    result = importFunc(directory, credentials, request.UniqueDirectoryIds);

                    scope.FlushAndComplete();
                }

                // For example, five results with three succeeded give one success alert reporting
                // 3, then two error alerts, one per failure.
                int successCount = result.Count(x => x.Succeeded);

                if (successCount > 0)
                {
                    AlertMessenger.Success(string.Format(Localization.BeltaTor_Mvc_Resources.RecordsImported, successCount));

                }

                foreach (var failedImport in result.Where(x => !x.Succeeded))
                {
                    // Each failure is titled with its unique directory id, and enableHtml lets the
                    // line breaks from InformativeMessage render.
                    AlertMessenger.Send(new AlertMessage(InformativeMessage(failedImport.Error), string.Format(Localization.BeltaTor_Mvc_Resources.FailedToImport, failedImport.UniqueDirectoryId), Pleasant.Web.Mvc.AlertMessenger.AlertMessageType.Error, autoDismiss: true, preserve: true, enableHtml: true));
                }

                // The payload is null, so unlike Delete and the single-object syncs no Refresh
                // action is sent.
                return AjaxAlert(null);
            },
            () => AjaxAlert(null));
        }



        /// <summary>
        /// Generic grid source for browsing directory objects. The directory is loaded,
        /// queryConstructionFunc builds its base query, the import model's filters are applied, and
        /// listFunc runs the query against the directory. fromModelFunc then maps the results to
        /// grid rows before Kendo pages and sorts them.
        /// </summary>
        [NonAction]
        protected virtual JsonResult GetDirectoryObjects<TViewModelImport, TViewModelGrid, TModel>(DataSourceRequest request, TViewModelImport model,
            Func<IUserDirectory, DirectoryCredentials, DirectoryQuery, IEnumerable<TModel>> listFunc, Func<DataRepository, IEnumerable<TModel>, IEnumerable<TViewModelGrid>> fromModelFunc, Func<IUserDirectory, DirectoryQuery> queryConstructionFunc)
            where TViewModelImport : VMDirectory_Import
        {
            // Built outside HandleIdentityAction, unlike the import and sync paths, but with the
            // same rule: a blank username means no credentials.
            DirectoryCredentials credentials = null;

            // if the username is being specified, there's a password too
            if (!string.IsNullOrWhiteSpace(model.UserName))
            {
                credentials = new DirectoryCredentials(model.UserName, model.Password);
            }

            return (JsonResult)HandleIdentityAction(
                () =>
                {
                    using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserDirectory>()))
                    {

                        var repo = scope.Repository;

                        var directory = repo.Single<IUserDirectory>(model.Id);

                        var query = queryConstructionFunc.Invoke(directory);

                        // ApplyToQuery's return value is not used, so any effect it has must be on
                        // the query object passed in.
                        model.ApplyToQuery(query);

                        // listFunc receives the filtered query, so the filters must be applied
                        // before this call.
                        var objs = listFunc(directory, credentials, query);

                        // fromModelFunc also receives the repository, so the mapping can consult
                        // stored data while the read scope is still open.
                        var obj = fromModelFunc(repo, objs);

                        return Json(obj.ToDataSourceResult(request));
                    }
                },
                () =>
                {
                    // Every model-state entry with errors becomes one error alert titled by its
                    // key, with its messages joined by spaces. For example, two errors on UserName
                    // become a single alert holding both messages.
                    foreach (var modelState in ModelState)
                    {
                        if (modelState.Value.Errors.Any())
                        {
                            AlertMessenger.Error(modelState.Key,
                                                 string.Join(" ", modelState.Value.Errors.Select(x => x.ErrorMessage)));
                        }
                    }
                    // The pending messages are returned directly as an Alerts property instead of
                    // going through AjaxAlert.
                    return Json(new { Alerts = HttpContext.MvcAlertMessenger().RetrieveMessages() });
                });

        }

        /// <summary>
        /// Synchronizes an entire directory in one request. The work lives in ExecuteSyncDirectory,
        /// and both delegates return an AjaxAlert payload with no action.
        /// </summary>
        [HttpPost]
        [OverrideableRoute("{id}/Sync")]
        [ValidateAntiForgeryToken]
        public JsonResult SyncDirectory(VMDirectory_SyncRequest request)
        {
            return (JsonResult)HandleIdentityAction(
                () =>
                {
                    ExecuteSyncDirectory(request);
                    return AjaxAlert(null);
                },
                () => AjaxAlert(null));
        }

        /// <summary>
        /// Syncs users, then roles, in one transaction. It then reports a summary alert, plus one
        /// error alert for each failed user and each failed role.
        /// </summary>
        [NonAction]
        private void ExecuteSyncDirectory(VMDirectory_SyncRequest request)
        {
            DirectoryCredentials credentials = null;

            // if the username is being specified, there's a password too
            if (!string.IsNullOrWhiteSpace(request.UserName))
            {
                credentials = new DirectoryCredentials(request.UserName, request.Password);
            }

            // Both result sequences are declared outside the scope so they can be counted and
            // reported after it is disposed.
            IEnumerable<DirectoryImportUserResult> importUserResult;
            IEnumerable<DirectoryImportGroupResult> importGroupResult;

            using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserDirectory>()))
            {
                var repo = scope.Repository;

                var directory = repo.Single<IUserDirectory>(request.Id);

                // SyncFields and SyncGroups control what is pulled for each user; roles are synced
                // afterwards with only the credentials.
                importUserResult = DirectoryManager.SyncUsers(directory, credentials, request.SyncFields, request.SyncGroups);
                importGroupResult = DirectoryManager.SyncRoles(directory, credentials);

                // Completes the transaction for both syncs together; counting and alerting happen
                // after the scope ends.
                scope.FlushAndComplete();
            }


            // Counts successes separately, so the summary reports users and roles on their own
            // lines.
            var userCount = importUserResult.Count(x => x.Succeeded);
            var roleCount = importGroupResult.Count(x => x.Succeeded);

            // Failed entries still expose their user through Result<IUser>(), which supplies the
            // name for the alert title; ToList fixes the failure lists before they are tested and
            // looped.
            var failedUsers = importUserResult.Where(x => !x.Succeeded).Select(x => new { UserName = x.Result<IUser>().UserName, x.Error }).ToList();

            var failedGroups = importGroupResult.Where(x => !x.Succeeded).Select(x => new { Name = x.Result<IRole>().Name, x.Error }).ToList();

            // The summary shows when anything succeeded or nothing failed. With 0 successes and 0
            // failures, it shows both counts at 0. With 0 successes and 2 failed users, only the
            // two errors show. With 1 user success and 1 failure, both the summary and one error
            // show.
            if ((userCount + roleCount > 0 ) || (!failedUsers.Any() && !failedGroups.Any()))
            {
                // The positional trues match the autoDismiss, preserve and enableHtml flags named
                // in ImportDirectoryObjects; enableHtml lets the br between the two counts render.
                this.AlertMessenger.Send(new AlertMessage(
                    string.Format(Localization.BeltaTor_Mvc_Resources.UsersUpdated, userCount) + "<br />"
                    + string.Format(Localization.BeltaTor_Mvc_Resources.RolesUpdated, roleCount),
                    Localization.BeltaTor_Mvc_Resources.UpdatesComplete,
                    Pleasant.Web.Mvc.AlertMessenger.AlertMessageType.Success,
                    true,
                    true,
                    true));
            }

            // The loop variable holds a failed user entry; its Error is formatted through
            // InformativeMessage and its UserName titles the alert.
            foreach (var repo in failedUsers)
            {
                this.AlertMessenger.Send(new AlertMessage(
                    InformativeMessage(repo.Error),
                    string.Format(Localization.BeltaTor_Mvc_Resources.FailedToUpdateUser, repo.UserName),
                    Pleasant.Web.Mvc.AlertMessenger.AlertMessageType.Error,
                    true,
                    true,
                    true));
            }
            // Same reporting as for users, titled with the role name.
            foreach (var repo in failedGroups)
            {
                this.AlertMessenger.Send(new AlertMessage(
                    InformativeMessage(repo.Error),
                    string.Format(Localization.BeltaTor_Mvc_Resources.FailedToUpdateRole, repo.Name),
                    Pleasant.Web.Mvc.AlertMessenger.AlertMessageType.Error,
                    true,
                    true,
                    true));
            }
        }

        /// <summary>
        /// The leading tilde makes this route absolute, so it sits under Users/Manage instead of
        /// this controller's Directories prefix.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("~/Users/Manage/{id}/Sync")]
        public ActionResult SyncUser(VMDirectory_UserSyncRequest request)
        {
            return HandleIdentityAction(
                () =>
                     {
                         DirectoryCredentials credentials = null;

                         // if the username is being specified, there's a password too
                         if (!string.IsNullOrWhiteSpace(request.UserName))
                         {
                             credentials = new DirectoryCredentials(request.UserName, request.Password);
                         }

                         using (var scope = new TransactionDataScope(RepoSource.Inherit<IUser>()))
                         {
                             var repo = scope.Repository;

                             var user = repo.Single<IUser>(request.Id);

                             // Same credential rule as the directory-wide sync, applied to one
                             // stored user along with its field and group options.
                             DirectoryManager.SyncUser(user, credentials, request.SyncFields, request.SyncGroups);

                             scope.FlushAndComplete();

                             // The success alert is added only after FlushAndComplete returns, so
                             // it is not sent when the save throws.
                             this.AlertMessenger.Success(string.Format(Localization.BeltaTor_Mvc_Resources.UpdatedFromDirectory, user.DirectoryQualifiedName()));
                         }

                         return AjaxAlert(new { Action = "Refresh" });
                     },
            () => AjaxAlert(null));
        }

        /// <summary>
        /// Role counterpart of SyncUser, also routed absolutely, under Roles/Manage.
        /// </summary>
        [HttpPost]
        [OverrideableRoute("~/Roles/Manage/{id}/Sync")]
        [ValidateAntiForgeryToken]
        public ActionResult SyncRole(VMDirectory_RoleSyncRequest request)
        {
            return HandleIdentityAction(
                () =>
                {
                    DirectoryCredentials credentials = null;

                    // if the username is being specified, there's a password too
                    if (!string.IsNullOrWhiteSpace(request.UserName))
                    {
                        credentials = new DirectoryCredentials(request.UserName, request.Password);
                    }

                    using (var scope = new TransactionDataScope(RepoSource.Inherit<IRole>()))
                    {
                        var repo = scope.Repository;

                        var user = repo.Single<IRole>(request.Id);

                        // Roles take no field or group options, only the credentials.
                        DirectoryManager.SyncRole(user, credentials);

                        scope.FlushAndComplete();

                        this.AlertMessenger.Success(string.Format(Localization.BeltaTor_Mvc_Resources.UpdatedFromDirectory, user.DirectoryQualifiedName()));
                    }

                    return AjaxAlert(new { Action = "Refresh" });
                },
            () => AjaxAlert(null));
        }

        #endregion

        #region Sync & Import

        /// <summary>
        /// Turns an exception into an alert body for the import and sync failure alerts.
        /// </summary>
        [NonAction]
        protected virtual string InformativeMessage(Exception e)
        {
            // Validation exceptions can carry several errors, which are joined with HTML breaks,
            // so errors "A" and "B" become "A<br/>B".
            if (e is IdentityValidationException)
            {
                return string.Join("<br/>", (e as IdentityValidationException).ValidationErrors.Select(v => v.ErrorMessage));
            }
            // Any other exception contributes just its Message.
            return e.Message;
        }

        #endregion

    }
}
