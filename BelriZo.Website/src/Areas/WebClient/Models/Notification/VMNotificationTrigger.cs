/*
 * Carries a notification trigger's id and name between the business layer and views, copying both
 * values in each direction.
 */
using System;
using BelriZo.Business;
using BelriZo.Business.Data;
using NotificationTrigger = BelriZo.Business.NotificationTrigger;

namespace BelriZo.Website.Areas.WebClient.Models.Notification
{
    public class VMNotificationTrigger
    {
        private INotificationTrigger notificationTrigger;
        public Guid Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// model is dereferenced, so it must not be null.
        /// </summary>
        public VMNotificationTrigger(NotificationTrigger model)
        {
            this.Id = model.Id;
            this.Name = model.Name;
        }

        public NotificationTrigger ToBusinessObject()
        {
            return new NotificationTrigger
                {
                    Id = this.Id,
                    Name = this.Name,
            };
        }
    }
}
