/*
 * Carries a notification trigger's flags between its data model and the business layer, building
 * on the shared fields handled by CredObjAction's CopyFromModel and CopyToModel.
 */
using BelriZo.Business.Data;
using System.Collections.Generic;
using System.Linq;

namespace BelriZo.Business
{
    public class NotificationTrigger : CredObjAction
    {
        public bool ExpiringPassword { get; set; }
        public bool DuplicateEntry { get; set; }
        public Dictionary<string, string> Notifications { get; set; }

        public static NotificationTrigger FromDataModel(INotificationTrigger model)
        {

            var trigger = new NotificationTrigger
            {
                ExpiringPassword = model.ExpiringPassword,
                DuplicateEntry = model.DuplicateEntry,
                Notifications = model.Notifications.ToDictionary((INotification n) => n.Id.ToString(), x => x.Name)
            };
            trigger.CopyFromModel(model);
            return trigger;
        }

        public void CopyToModel(INotificationTrigger model)
        {
            // Base fields are written first, then the two flags; Notifications is not written
            // back.
            base.CopyToModel(model);
            model.ExpiringPassword = ExpiringPassword;
            model.DuplicateEntry = DuplicateEntry;
        }
    }
}
