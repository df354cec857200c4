/*
 * Runs as a processing step that takes no typed input and yields no data. When executed, it builds
 * an internal data context with no user behind it. It then asks the lazily resolved notification
 * business layer for password expiry messages and passes them to the notification service obtained
 * from the service locator.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business.Notifications;
using Pleasant.DependencyInjection;
using Pleasant.Processing;

namespace BelriZo.Business
{
    public class PasswordExpiryProcessor : Processor
    {
        protected Lazy<INotificationBusinessLayer> NotificationBusinessLayer { get; private set; }

        public PasswordExpiryProcessor(Lazy<INotificationBusinessLayer> notificationBusinessLayer)
        {
            // The lazy wrapper is stored without being evaluated, so the business layer is created
            // only on first use in Execute.
            if (notificationBusinessLayer == null) throw new ArgumentNullException("notificationBusinessLayer");

            NotificationBusinessLayer = notificationBusinessLayer;
        }

        public override string Description {get { return "Handles password expiration notifications"; } }
        public override string Name {get { return "Password Expiry Processor"; } }

        public override bool Accepts(Type type)
        {
            // Acceptance is left to the base AcceptsNull check; with YieldsFor returning null, the
            // step consumes and produces no typed data.
            return AcceptsNull(type);
        }

        public override Type YieldsFor(Type input)
        {
            return null;
        }

        public override IEnumerableDataSourceFactory Execute(IEnumerableDataSourceFactory dataSourceFactory)
        {
            IBelriZoNotificationService pms = Service.Get<IBelriZoNotificationService>();
            // The context carries an empty user id, a fixed session name and address, a fresh
            // random session id for each run, and the internal audit session type.
            BelriZoDataContext dataContext = new BelriZoDataContext(Guid.Empty, "Expiry Password Processor", "0.0.0.0", Guid.NewGuid().ToString(), BelriZo.Business.Data.AuditSessionType.Internal);
            IEnumerable<Templates.PasswordExpiryMessageData> messages = NotificationBusinessLayer.Value.GatherEmailMessages(dataContext);
            pms.SendMessages(messages);
            // Returning null means no data source factory is handed on; the only output of the run
            // is the messages sent.
            return null;
        }

    }
}
