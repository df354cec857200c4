/*
 * Create, read, update and delete for password profiles behind a Kendo grid. Select maps each
 * business object to a VMPasswordProfile. Insert, Update and Delete call the business layer only
 * when the model is valid, and a BLFaultException becomes a model error. Each then answers in
 * DataSourceResult form with ModelState attached so the grid can show errors.
 */
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Business.PasswordProfile;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("8818C787-5B6F-4E57-B985-297818DB923F")]
    public class PasswordProfileController : BelriZoControllerBase
    {
        private readonly IPasswordProfileBusinessLayer _ppbl;

        public PasswordProfileController(IPasswordProfileBusinessLayer ppbl)
        {
            _ppbl = ppbl;
        }

        // GET: PasswordProfile
        public ActionResult Index()
        {
            // The page starts with an empty list, and the grid fills its rows by calling Select.
            var model = new List<VMPasswordProfile>();
            return View(model);
        }

        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            var dataContext = CurrentDataContext;
            var profiles = _ppbl.ReadPasswordProfiles(dataContext).Select(pp => new VMPasswordProfile(pp));
            var result = profiles.ToDataSourceResult(request);

            return Json(result);
        }

        [ValidateAntiForgeryToken]
        public ActionResult Insert([DataSourceRequest] DataSourceRequest request, VMPasswordProfile vm, GridCommand command = null)
        {
            // A new row has no Id yet, so its validation entry is removed. The Id then comes from
            // the value CreatePasswordProfile returns.
            ModelState.Remove(nameof(vm.Id));
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                var bo = vm.ToBusinessObject();
                try
                {
                    // Storing the new Id on the echoed row gives the grid the key for later
                    // updates and deletes.
                    vm.Id = _ppbl.CreatePasswordProfile(dataContext, bo).ToString();
                }
                catch (BLFaultException e)
                {
                    ModelState.AddModelError("", e.Message);
                }
            }
            // The row is returned even when an error was added, together with ModelState, so the
            // grid keeps it and shows the message.
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [ValidateAntiForgeryToken]
        public ActionResult Update([DataSourceRequest] DataSourceRequest request, VMPasswordProfile vm, GridCommand command = null)
        {
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                var bo = vm.ToBusinessObject();
                try
                {
                    _ppbl.UpdatePasswordProfile(dataContext, bo);
                }
                catch (BLFaultException e)
                {
                    ModelState.AddModelError("", e.Message);
                }
            }
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [ValidateAntiForgeryToken]
        public ActionResult Delete([DataSourceRequest] DataSourceRequest request, VMPasswordProfile vm, GridCommand command = null)
        {
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                try
                {
                    // vm.Id is parsed as GUID text here. Only a BLFaultException from the business
                    // layer is turned into a model error.
                    _ppbl.DeletePasswordProfile(dataContext, new Guid(vm.Id));
                }
                catch (BLFaultException e)
                {
                    ModelState.AddModelError("", e.Message);
                }
            }

            // Delete returns only the model state, with no row data.
            return Json(ModelState.ToDataSourceResult());
        }
    }
}
