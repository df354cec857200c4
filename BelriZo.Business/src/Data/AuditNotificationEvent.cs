/*
 * Defines the three notification audit event kinds. Each is keyed by a fixed Guid, and its static
 * getter builds it fresh as a SimpleAuditEventType for the Notification item type under
 * "Notification Events". AvailableEventTypes caches all three in a static array on first read. The
 * concrete class maps to rows whose ActiveRecord discriminator is "AuditNotificationEvent" and
 * loads them lazily.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Envers.Configuration.Attributes;
using NHibernate.Proxy;
using Castle.ActiveRecord;
using NHibernate.Engine;
using NHibernate.Envers;
using NHibernate.Envers.Entities;
using Pleasant;
using MelveTec;
using BeltaTor;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Net;
using Pleasant.Net.Mail.Smtp;
using Pleasant.Processing;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using SelviTia;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
	public abstract partial class AuditNotificationEventBase : AuditEvent, IAuditNotificationEvent
	{
		public const string ParentCategory = "Notification Events";
		public static readonly Type ItemType = typeof(Notification);
		/// <summary>
		/// These Guid literals identify the kinds. A new kind needs its own distinct Guid and an
		/// entry in the AvailableEventTypes array.
		/// </summary>
		public static readonly Guid NotificationCreatedIdentifier = new Guid("7B06E82A-B6BE-4959-B94D-9AA373B7EA40");
		public static readonly Guid NotificationDeletedIdentifier = new Guid("2277FE29-0A44-4A61-97D2-5E585E7EDDCA");
		public static readonly Guid NotificationUpdatedIdentifier = new Guid("7A3361CE-705D-4C59-8766-8FEB07E9AEF4");

		public AuditNotificationEventBase()
		{
			PartialClassInitializer<AuditNotificationEventBase>.Initialize(this);
		}

		private static IEnumerable<IAuditEventType> _eventTypes;
		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// The array is filled once, on first read. Each getter returns a new instance per
				// call, so the cached objects are not the references a later direct read returns.
				return _eventTypes ?? (_eventTypes = new IAuditEventType[]
				{
					NotificationCreated,
					NotificationDeleted,
					NotificationUpdated
				});
			}
		}

		public static IAuditEventType NotificationCreated
		{
			get
			{
				// None of the three message lambdas here look at status or data, so failed and
				// successful attempts read alike, e.g. "created notification <Weekly>".
				return new SimpleAuditEventType<IAuditNotificationEvent>(NotificationCreatedIdentifier, "Notification Created", "When a notification is created through the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("created notification <{0}>", item), "Notification: the name of the notification");
			}
		}

		public static IAuditEventType NotificationDeleted
		{
			get
			{
				// Only the Deleted kind is chained through SetDbTarget(false).
				return new SimpleAuditEventType<IAuditNotificationEvent>(NotificationDeletedIdentifier, "Notification Deleted", "When a notification is deleted through the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("deleted notification <{0}>", item), "Notification: the name of the notification").SetDbTarget(false);
			}
		}

		public static IAuditEventType NotificationUpdated
		{
			get
			{
				return new SimpleAuditEventType<IAuditNotificationEvent>(NotificationUpdatedIdentifier, "Notification Updated", "When a notification is updated through the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("updated notification <{0}>", item), "Notification: the name of the notification");
			}
		}
	}

	[ActiveRecord( DiscriminatorValue = "AuditNotificationEvent", Lazy = true )]
	public partial class AuditNotificationEvent : AuditNotificationEventBase
	{
	}
}
