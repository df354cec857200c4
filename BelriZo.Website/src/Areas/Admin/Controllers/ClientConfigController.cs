using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Areas.WebClient.Helpers;
using BelriZo.Website.Controllers;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using ClientConfig = BelriZo.Business.ClientConfig;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The client configurations (the clients' settings files, handed to each user by the first rule that
    /// matches: the user's, a role's in sort order, else the default) and the default rule; the configurations'
    /// list and the user and role rules are the grid controllers' (ClientConfigGrid, ConfigUserRulesGrid,
    /// ConfigRoleRulesGrid).
    /// </summary>
    [Permission(ClientConfigPermission.Id)]
    public class ClientConfigController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public ClientConfigController(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        public ActionResult Index()
        {
            return Page(VMConfigRuleDefault.FromBusinessObject(_bl.ReadDefaultConfigRule(CurrentDataContext)));
        }

        /// <summary>
        /// Saves the default rule: the configuration of users whom no user or role rule names, and their offline
        /// cache's expiry.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(VMConfigRuleDefault vm)
        {
            if (!ModelState.IsValid)
            {
                return Page(vm);
            }

            try
            {
                _bl.UpdateConfigRule(CurrentDataContext, vm.ToBusinessObject());
            }
            catch (BLFaultException e)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.ClientConfigDefaultUpdateError + ": " + e.Message);
                return Page(vm);
            }

            AlertMessenger.Success(BelriZo_Website_Resources.ClientConfigDefaultUpdated);
            return RedirectToAction("Index");
        }

        /// <summary>
        /// A new configuration: its name, the client it is for (e.g. KeePass) and the client's settings file (XML),
        /// uploaded.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ClientConfig clientConfig, HttpPostedFileBase configFile)
        {
            if (configFile == null)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.UploadConfigSettings);
                return RedirectToAction("Index");
            }

            try
            {
                using (var reader = new StreamReader(configFile.InputStream))
                    clientConfig.ConfigXml = reader.ReadToEnd();
                _bl.CreateClientConfig(CurrentDataContext, clientConfig);
                AlertMessenger.Success(BelriZo_Website_Resources.SuccessfullySaved);
            }
            catch (BLFaultException e)
            {
                AlertMessenger.Error(e.Message);
            }

            return RedirectToAction("Index");
        }

        private ActionResult Page(VMConfigRuleDefault vm)
        {
            var dataContext = CurrentDataContext;
            ViewBag.Configs = new[] { new VMClientConfig(null) }.Concat(_bl.ReadClientConfigs(dataContext).Select(c => new VMClientConfig(c)))
                .Select(c => new SelectListItem { Value = c.Id.ToString(), Text = c.Name }).ToList();
            ViewBag.Users = DropdownHelper.UserChoices(dataContext);
            ViewBag.Roles = DropdownHelper.RoleChoices(dataContext);
            return View("Index", vm);
        }
    }
}
