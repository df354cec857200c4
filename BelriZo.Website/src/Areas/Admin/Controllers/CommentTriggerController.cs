using System;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Controllers;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using CommentTrigger = BelriZo.Business.CommentTrigger;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The comment triggers: which actions on an entry or folder ask for a comment where a comment rule set on
    /// it names the trigger. A trigger without an id is created, one with an id updated.
    /// </summary>
    [Permission(CommentTriggerPermission.Id)]
    public class CommentTriggerController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public CommentTriggerController(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        /// <summary>
        /// Triggers are listed sorted by name.
        /// </summary>
        public ActionResult Index()
        {
            return View(_bl.ReadCommentTriggers(CurrentDataContext).OrderBy(x => x.Name).ToList());
        }

        /// <summary>
        /// Without an id a new trigger is shown, and its Id stays Guid.Empty, so the POST below
        /// creates it instead of updating.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            return View(id.HasValue ? _bl.ReadCommentTrigger(CurrentDataContext, id.Value) : new CommentTrigger());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(CommentTrigger trigger)
        {
            try
            {
                // Guid.Empty marks a trigger that has not been saved yet.
                if (trigger.Id == Guid.Empty)
                    _bl.CreateCommentTrigger(CurrentDataContext, trigger);
                else
                    _bl.UpdateCommentTrigger(CurrentDataContext, trigger);
            }
            catch (BLFaultException e)
            {
                // Only business-rule faults are caught. The form is shown again with the posted
                // trigger so the user's input is kept.
                AlertMessenger.Error(e.Message);
                return View(trigger);
            }

            AlertMessenger.Success(BelriZo_Website_Resources.SuccessfullySaved);
            return RedirectToAction("Index");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(Guid id)
        {
            try
            {
                _bl.DeleteCommentTrigger(CurrentDataContext, id);
            }
            catch (BLFaultException e)
            {
                // A failed delete still redirects to the list, where the alert shows the reason.
                AlertMessenger.Error(e.Message);
            }

            return RedirectToAction("Index");
        }
    }
}
