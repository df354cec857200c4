/*
 * Serves the admin grid of permission sets, called access levels here, as Kendo DataSource
 * requests. Select reads every set and pairs it with its access rows from the security layer. The
 * set whose id matches the "DefaultPermissionForPrivateFolders" setting also gets an extra usage
 * entry. Insert, Update and Delete first check the EditAccessLevels feature and return a plain
 * text message when it is missing. Otherwise they convert the posted view model and call the
 * business layer, turning BLFaultException into model errors. Every grid reply is a JSON
 * DataSourceResult built with ModelState, so the grid can show those errors.
 */
#region

using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using MelveTec;
using VMPermissionSet_GridEntry = BelriZo.Website.Areas.Admin.Models.VMPermissionSet_GridEntry;

#endregion

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Pleasant.Web.Mvc.Attributes.PermissionAttribute("45CCE270-4E1D-4961-A1BD-1E3A62F2B53B")]
    public class AccessLevelListGridController : BelriZoControllerBase
    {
        /// <summary>
        /// Business layer used to read, create, update and delete permission sets.
        /// </summary>
        readonly IBelriZoBusinessLayer _bl;

        /// <summary>
        /// Used only in Select, to read the access rows that reference each permission set.
        /// </summary>
        readonly BelriZo.Business.Security.ISecurityBusinessLayer _securityBusinessLayer;

        public AccessLevelListGridController(IBelriZoBusinessLayer bl,
                                             BelriZo.Business.Security.ISecurityBusinessLayer securityBusinessLayer)
        {
            _bl = bl;
            _securityBusinessLayer = securityBusinessLayer;
        }

        /// <summary>
        /// Loads all permission sets, then applies the request's paging, sorting and filtering in
        /// memory. The command parameter is not used.
        /// </summary>
        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest]DataSourceRequest request,
                                           GridCommand command = null)
        {
            {
                Guid defaultPermission;
                // The Select lambda below runs lazily while ToDataSourceResult enumerates the
                // list, and it uses this captured context.
                var dataContext = CurrentDataContext;
                using (var dc = new DataScope())
                {
                    try
                    {
                        // First throws InvalidOperationException when no setting row has this key.
                        // That exception is caught below.
                        defaultPermission =
                            dc.Repository.Linq<ISetting>()
                              .Where(s => s.Key.Equals("DefaultPermissionForPrivateFolders"))
                              .Select(s => new Guid(s.Value))
                              .First();
                    }
                    catch (InvalidOperationException)
                    {
                        // With Guid.Empty, only a set whose own id is Guid.Empty would get the
                        // extra entry below.
                        defaultPermission = Guid.Empty;
                    }
                }
                // ToList loads the sets once, but the projection stays lazy. The security layer is
                // therefore queried once per set during ToDataSourceResult.
                var list = _bl.ReadPermissionSets(dataContext).ToList()
                           .Select(ps =>
                           {
                               var newItem = new VMPermissionSet_GridEntry(ps,
                                                                           _securityBusinessLayer
                                                                               .ReadAccessRowsByPermissionSEt(
                                                                                   dataContext, ps.Id)
                                                                               .ToList());
                               // Appends a pseudo-rule to the default set's usage list so the grid
                               // shows it in use under the settings path. The rule has a bracketed
                               // name and an empty AccessRuleType.
                               if (ps.Id == defaultPermission)
                                   newItem.WhereInUse = newItem.WhereInUse.Concat(new[]
                                   {
                                       new VMPermissionSet_GridEntry.AccessLevelRule
                                       {
                                           path =
                                               BelriZo_Website_Resources.Settings,
                                           Name =
                                               string.Format(
                                                   "[{0}]",
                                                   BelriZo_Website_Resources
                                                       .AccessLevelPrivateFolderDefault),
                                           AccessRuleType = ""
                                       }
                                   });
                               return newItem;
                           });
                DataSourceResult result = list.ToDataSourceResult(request);
                return Json(result);
            }
        }


        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateAntiForgeryToken]
        public ActionResult Insert([DataSourceRequest]DataSourceRequest request, VMPermissionSet_GridEntry vm)
        {
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.EditAccessLevels))
            {
                return Content(BelriZo_Website_Resources.AvailableEnterprise);
            }
            // A new row has no id yet, so Id is taken out of validation. The id returned by
            // CreatePermissionSet is then written back to vm, so the grid receives it.
            ModelState.Remove("Id");
            if (ModelState.IsValid)
            {
                {
                    var dataContext = CurrentDataContext;
                    var bo = vm.ToBusinessObject();
                    try
                    {
                        vm.Id = _bl.CreatePermissionSet(dataContext, bo).ToString();
                    }
                    catch (BLFaultException ex)
                    {
                        // An empty key makes this a model-level error. The reply below still
                        // returns vm together with that error.
                        ModelState.AddModelError("", ex.Message);
                    }
                }
            }
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        /// <summary>
        /// Same gate, validation and error handling as Insert. The posted vm is echoed back
        /// unchanged.
        /// </summary>
        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateAntiForgeryToken]
        public ActionResult Update([DataSourceRequest]DataSourceRequest request, VMPermissionSet_GridEntry vm)
        {
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.EditAccessLevels))
            {
                return Content(BelriZo_Website_Resources.AvailableEnterprise);
            }
            if (ModelState.IsValid)
            {
                {
                    var dataContext = CurrentDataContext;
                    var bo = vm.ToBusinessObject();
                    try
                    {
                        _bl.UpdatePermissionSet(dataContext, bo);
                    }
                    catch (BLFaultException ex)
                    {
                        ModelState.AddModelError("", ex.Message);
                    }
                }
            }
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [AcceptVerbs(HttpVerbs.Post)]
        [ValidateAntiForgeryToken]
        public ActionResult Delete([DataSourceRequest]DataSourceRequest request, VMPermissionSet_GridEntry vm)
        {
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.EditAccessLevels))
            {
                return Content(BelriZo_Website_Resources.AvailableEnterprise);
            }
            if (ModelState.IsValid)
            {
                {
                    var dataContext = CurrentDataContext;
                    try
                    {
                        // vm.Id is a string here and is parsed back into a Guid for the business
                        // layer.
                        _bl.DeletePermissionSet(dataContext, new Guid(vm.Id));
                    }
                    catch (BLFaultException ex)
                    {
                        ModelState.AddModelError("", ex.Message);
                    }
                }
            }
            // Returns only the ModelState errors, with no data rows.
            return Json(ModelState.ToDataSourceResult());
        }
    }
}
