using System;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The private folders: whether users imported from a directory get one, the access level its owner gets on
    /// a new one, and each user's folder, made here for a user who has none.
    /// </summary>
    [Permission(GlobalSettingsPermission.Id)]
    public class PrivateFolderController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly ISettingsBusinessLayer _settingsBusinessLayer;

        public PrivateFolderController(IBelriZoBusinessLayer bl, ISettingsBusinessLayer settingsBusinessLayer)
        {
            _bl = bl;
            _settingsBusinessLayer = settingsBusinessLayer;
        }

        public ActionResult Index()
        {
            var dataContext = CurrentDataContext;
            return Page(new VMPrivateFolderSettings(_settingsBusinessLayer.ReadUserSettings(dataContext), _bl.ReadPermissionSets(dataContext)));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(VMPrivateFolderSettings vm)
        {
            var dataContext = CurrentDataContext;
            if (!ModelState.IsValid)
            {
                // The permission set options are not posted back, so an invalid form rebuilds them
                // before it is shown again.
                vm.PermissionSets = _bl.ReadPermissionSets(dataContext).Select(ps => new VMPermissionDefaultOption(ps)).ToList();
                return Page(vm);
            }

            // The settings are read fresh and only the two private folder fields change, so every
            // other stored setting is written back as it was.
            var settings = _settingsBusinessLayer.ReadUserSettings(dataContext);
            settings.CreatePrivateFoldersForImports = vm.CreatePrivateFoldersForImports;
            settings.DefaultPermissionForPrivateFolders = vm.DefaultPermissionForPrivateFolders;
            _settingsBusinessLayer.UpdateUserSettings(dataContext, settings);
            AlertMessenger.Success(BelriZo_Website_Resources.SuccessfullySaved);
            return RedirectToAction("Index");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(Guid id)
        {
            try
            {
                // A business fault is shown as an error. Either way the page is loaded again with
                // the user list.
                _bl.CreatePrivateCredentialGroup(CurrentDataContext, id);
                AlertMessenger.Success(BelriZo_Website_Resources.SuccessfullySaved);
            }
            catch (BLFaultException e)
            {
                AlertMessenger.Error(e.Message);
            }

            return RedirectToAction("Index");
        }

        /// <summary>
        /// Both the get and an invalid post show the page through here, so both list every user.
        /// </summary>
        private ActionResult Page(VMPrivateFolderSettings vm)
        {
            using (var scope = new DataScope())
            {
                // The users are sorted in the query, then loaded with ToList, so the compiled
                // selector runs in memory rather than in the query.
                ViewBag.Users = scope.Repository.Linq<IUser>().OrderBy(u => u.UserName).ToList().Select(PrivateFolder.SelectExpr.Compile()).ToList();
                return View("Index", vm);
            }
        }
    }
}
