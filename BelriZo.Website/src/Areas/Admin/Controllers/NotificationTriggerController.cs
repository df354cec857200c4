using System;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Controllers;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using NotificationTrigger = BelriZo.Business.NotificationTrigger;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The notification triggers: which actions on an entry or folder send the mails of the notifications set on
    /// it. A trigger without an id is created, one with an id updated.
    /// </summary>
    [Permission(NotificationTriggerPermission.Id)]
    public class NotificationTriggerController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public NotificationTriggerController(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        public ActionResult Index()
        {
            return View(_bl.ReadNotificationTriggers(CurrentDataContext).OrderBy(x => x.Name).ToList());
        }

        public ActionResult Edit(Guid? id)
        {
            // With no id a blank trigger is shown. Its empty Id makes the post create it rather
            // than update one.
            return View(id.HasValue ? _bl.ReadNotificationTrigger(CurrentDataContext, id.Value) : new NotificationTrigger());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(NotificationTrigger trigger)
        {
            try
            {
                // The empty Guid marks a new trigger. Any other id is taken as an existing trigger
                // and updated.
                if (trigger.Id == Guid.Empty)
                    _bl.CreateNotificationTrigger(CurrentDataContext, trigger);
                else
                    _bl.UpdateNotificationTrigger(CurrentDataContext, trigger);
            }
            catch (BLFaultException e)
            {
                AlertMessenger.Error(e.Message);
                // On a business fault the posted trigger is shown again with the message, so what
                // was typed is kept.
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
                _bl.DeleteNotificationTrigger(CurrentDataContext, id);
            }
            catch (BLFaultException e)
            {
                // A failed delete still goes back to the list, and only the error alert shows that
                // nothing was removed.
                AlertMessenger.Error(e.Message);
            }

            return RedirectToAction("Index");
        }
    }
}
