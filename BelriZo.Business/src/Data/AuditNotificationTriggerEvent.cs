/*
 * Defines the four notification trigger audit event kinds. Each has a fixed Guid identifier and a
 * static getter that builds a new SimpleAuditEventType for the NotificationTrigger item type under
 * "Notification Trigger Events". AvailableEventTypes is a static array filled on first read. The
 * concrete class maps to ActiveRecord discriminator "AuditNotificationTriggerEvent" with lazy
 * loading. Unlike the notification and folder Deleted kinds, none of these is chained through
 * SetDbTarget(false).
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
	public abstract partial class AuditNotificationTriggerEventBase : AuditEvent, IAuditNotificationTriggerEvent
	{
		public const string ParentCategory = "Notification Trigger Events";
		public static readonly Type ItemType = typeof(NotificationTrigger);
		/// <summary>
		/// Each getter passes its own one of these identifiers as the first constructor argument,
		/// so they must stay distinct across kinds.
		/// </summary>
		public static readonly Guid NotificationTriggerCreatedIdentifier = new Guid("F459B7EE-7B40-4B05-9008-3B585AA91673");
		public static readonly Guid NotificationTriggerDeletedIdentifier = new Guid("80F451C4-07A2-4741-990A-EA6D0ADBF525");
		public static readonly Guid NotificationTriggerUpdatedIdentifier = new Guid("9CA07458-F919-4635-8EB9-81F4F5676A23");
		public static readonly Guid NotificationTriggerNameChangedIdentifier = new Guid("E984A91C-0570-410E-90C4-D06F1E5E2ED5");

		public AuditNotificationTriggerEventBase()
		{
			// Runs on every construction, so the concrete subclass also passes through the
			// initializer keyed by this base type.
			PartialClassInitializer<AuditNotificationTriggerEventBase>.Initialize(this);
		}

		private static IEnumerable<IAuditEventType> _eventTypes;
		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// The array puts NameChanged before Updated, which is not declaration order, and
				// anything walking this sequence sees that order. It is built once, and later
				// reads return the same array.
				return _eventTypes ?? (_eventTypes = new IAuditEventType[]
				{
					NotificationTriggerCreated,
					NotificationTriggerDeleted,
					NotificationTriggerNameChanged,
					NotificationTriggerUpdated
				});
			}
		}

		public static IAuditEventType NotificationTriggerCreated
		{
			get
			{
				// The created, deleted and updated messages ignore both status and data, e.g.
				// "created notification trigger <Daily Digest>".
				return new SimpleAuditEventType<IAuditNotificationTriggerEvent>(NotificationTriggerCreatedIdentifier, "Notification Trigger Created", "When a notification trigger is added through the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("created notification trigger <{0}>", item), "Notification Trigger: the name of the notification trigger");
			}
		}

		public static IAuditEventType NotificationTriggerDeleted
		{
			get
			{
				return new SimpleAuditEventType<IAuditNotificationTriggerEvent>(NotificationTriggerDeletedIdentifier, "Notification Trigger Deleted", "When a notification trigger is deleted through the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("deleted notification trigger <{0}>", item), "Notification Trigger: the name of the notification trigger");
			}
		}

		public static IAuditEventType NotificationTriggerUpdated
		{
			get
			{
				return new SimpleAuditEventType<IAuditNotificationTriggerEvent>(NotificationTriggerUpdatedIdentifier, "Notification Trigger Updated", "When a notification trigger is updated through the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("updated notification trigger <{0}>", item), "Notification Trigger: the name of the notification trigger");
			}
		}

		public static IAuditEventType NotificationTriggerNameChanged
		{
			get
			{
				// The second placeholder is filled from data.Get("newName"). Renaming <Old> to
				// <New> reads "renamed notification trigger <Old> to <New>", and the help text
				// lists that field as New Name.
				return new SimpleAuditEventType<IAuditNotificationTriggerEvent>(NotificationTriggerNameChangedIdentifier, "Notification Trigger Renamed", "When a notification trigger is renamed through the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("renamed notification trigger <{0}> to <{1}>", item, data.Get("newName")), "Notification Trigger: the name of the notification trigger\nNew Name: the new name of the notification trigger");
			}
		}
	}

	[ActiveRecord( DiscriminatorValue = "AuditNotificationTriggerEvent", Lazy = true )]
	public partial class AuditNotificationTriggerEvent : AuditNotificationTriggerEventBase
	{
	}
}
