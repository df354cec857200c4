/*
 * Concrete notification trigger record, loaded lazily and mapped under the "NotificationTrigger"
 * discriminator, adding nothing to its base.
 */
using System;
using Castle.ActiveRecord;
using Pleasant;

namespace BelriZo.Business.Data
{
    [ActiveRecord(DiscriminatorValue = "NotificationTrigger",
        Lazy = true)]
    public class NotificationTrigger : NotificationTriggerBase
    {
        public NotificationTrigger()
        {
        }
    }
}
