/*
 * Admin pages for database backup and restore: editing the backup configuration, running a manual
 * backup, and restoring from an uploaded file or from a server path chosen in a folder tree that
 * GetChildren fills. Every action checks the multi-tenant demo flag first. The Backup and Restore
 * GET pages still render with an info alert, while each POST redirects without doing any work.
 * Saving the configuration and restoring also need the BackupRestore feature. Outcomes are
 * reported through AlertMessenger or ModelState, and every exception is caught and turned into a
 * message.
 */
using BelriZo.Business;
using BelriZo.Business.BackupRestore;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("525407E9-FCD0-4E21-B41F-21D783579E51")]
    public class ManageDbController : BelriZoControllerBase
    {
        private readonly IDbBackupRestoreBusinessLayer _bl;

        public ManageDbController(IDbBackupRestoreBusinessLayer bl)
        {
            _bl = bl;
        }

        // GET: ManageDb
        public ActionResult Backup()
        {
            if (PasswordServerActivation.IsMultiTenantDemo)
                AlertMessenger.Info(BelriZo_Website_Resources.BackupNotInDemoMessage);

            var dc = CurrentDataContext;
            try
            {
                // If reading the configuration throws, the page still renders, using an empty
                // DbBackupConfig alongside an error alert.
                var vm = new VMDbBackupProcessor(_bl.ReadBackupConfig(dc));
                return View(vm);
            }
            catch (Exception)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.BackupConfigErrorMessage);
                var vm = new VMDbBackupProcessor(new DbBackupConfig());
                return View(vm);
            }
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Backup(VMDbBackupProcessor vm)
        {
            if (PasswordServerActivation.IsMultiTenantDemo)
            {
                AlertMessenger.Info(BelriZo_Website_Resources.BackupNotInDemoMessage);
                return RedirectToAction("Backup", "ManageDb");
            }

            var dc = CurrentDataContext;
            // Without the feature the request redirects without saving and without any alert.
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.BackupRestore))
                return RedirectToAction("Backup", "ManageDb");
            // View() is given no model here, so the form is redrawn from the posted ModelState
            // values.
            if (!ModelState.IsValid) return View();

            try
            {
                var bo = vm.ToBusinessObject();
                _bl.UpdateBackupConfig(dc, bo);
                AlertMessenger.Success(BelriZo_Website_Resources.BackupConfigSaveSuccessMessage);
                // A successful save also returns the view directly rather than redirecting.
                return View();
            }
            catch (Exception)
            {
                // Any failure, in the conversion or in the save, redirects, so the GET action
                // reloads the stored configuration.
                AlertMessenger.Error(BelriZo_Website_Resources.BackupConfigSaveErrorMessage);
                return RedirectToAction("Backup", "ManageDb");
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult BackupNow()
        {
            if (PasswordServerActivation.IsMultiTenantDemo)
            {
                AlertMessenger.Info(BelriZo_Website_Resources.BackupNotInDemoMessage);
                return RedirectToAction("Backup", "ManageDb");
            }

            var dc = CurrentDataContext;
            try
            {
                _bl.RunManualBackup(dc);
                AlertMessenger.Success(BelriZo_Website_Resources.ManualBackupSuccessfulMessage);
                return RedirectToAction("Backup", "ManageDb");
            }
            catch (Exception)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.ManualBackupErrorMessage);
                return RedirectToAction("Backup", "ManageDb");
            }
        }

        public ActionResult Restore()
        {
            if (PasswordServerActivation.IsMultiTenantDemo)
                AlertMessenger.Info(BelriZo_Website_Resources.BackupNotInDemoMessage);

            var vm = new VMRestoreDatabase {DataFolder = _bl.GetBackupFolder(CurrentDataContext)};
            return View(vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Restore(VMRestoreDatabase vm, HttpPostedFileBase file)
        {
            if (PasswordServerActivation.IsMultiTenantDemo)
            {
                AlertMessenger.Info(BelriZo_Website_Resources.BackupNotInDemoMessage);
                return RedirectToAction("Restore", "ManageDb");
            }

            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.BackupRestore))
                return RedirectToAction("Restore", "ManageDb");

            var dc = CurrentDataContext;
            try
            {
                // An uploaded file takes precedence over a selected path. vm.Key is passed to the
                // business layer in both cases.
                if (file != null)
                {
                    var stream = file.InputStream;
                    _bl.RestoreFromFile(dc, stream, vm.Key);
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(vm.Path))
                        throw new Exception("Please select a DB file to restore.");

                    _bl.RestoreFromBackup(dc, vm.Path, vm.Key);
                }
                
                AlertMessenger.Success(BelriZo_Website_Resources.DatabaseRestoreSuccessMessage);
                // After a restore the user goes to Home/Index in the root area, with area and
                // input set to empty strings.
                return RedirectToAction("Index", "Home", new {area = "", input = ""});
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                // The folder is read again so the redisplayed view has a DataFolder value.
                vm.DataFolder = _bl.GetBackupFolder(dc);
                return View(vm);
            }
        }

        public JsonResult GetChildren(string id)
        {
            if (PasswordServerActivation.IsMultiTenantDemo)
            {
                // In demo mode the tree receives an empty object instead of a list of children.
                return Json(new { }, JsonRequestBehavior.AllowGet);
            }

            var dc = CurrentDataContext;
            
            // A null id is passed to the business layer as an empty path.
            var folderPath = id ?? string.Empty;

            try
            {
                // Each item becomes a tree node. hasChildren is true only for directories, and the
                // nodes are sorted by name.
                var files = _bl.ReadLocalBackups(dc, folderPath).Select(child => new {
                        path = child.Path,
                        name = child.Name,
                        hasChildren = child.Type == DbRestoreSystemItem.ItemType.Directory,
                        type = GetCssFromRestoreItemType(child.Type)
                    }).OrderBy(f => f.name);

                return Json(files, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                // Any failure returns an object with an error property instead of an array of
                // nodes.
                return Json(new { error = BelriZo_Website_Resources.DatabaseRestoreFileNotFound }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Directories map to "folder-icon"; files and any other type get an empty class.
        /// </summary>
        static string GetCssFromRestoreItemType(DbRestoreSystemItem.ItemType type)
        {
            switch (type)
            {
                case DbRestoreSystemItem.ItemType.Directory:
                    return "folder-icon";
                case DbRestoreSystemItem.ItemType.File:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }
    }
}
