/*
 * Concrete notification entity, identified by the discriminator value Notification.
 */
using System;
using Castle.ActiveRecord;
using Pleasant.Processing;

namespace BelriZo.Business.Data
{
	[ActiveRecord(DiscriminatorValue="Notification", Lazy=true)]
    public class Notification : NotificationBase
    {
        public Notification()
        {
        }
    } // Notification
} // BelriZo.Business.Data
