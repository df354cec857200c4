/*
 * Defines the four access level audit event kinds, with item type PermissionSet and category
 * "Access Level Events". Each static getter returns a new SimpleAuditEventType keyed by a fixed
 * Guid, and AvailableEventTypes caches all four on first read. The concrete class maps to
 * ActiveRecord discriminator "AuditPermissionEvent", which differs from the class name. Rows are
 * matched on that exact value.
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
	public abstract partial class AuditPermissionSetEventBase : AuditEvent, IAuditPermissionSetEvent
	{
		public const string ParentCategory = "Access Level Events";
		public static readonly Type ItemType = typeof(PermissionSet);
		/// <summary>
		/// Each Guid is the first constructor argument of exactly one kind and must not repeat.
		/// </summary>
		public static readonly Guid PermissionSetCreatedIdentifier = new Guid("83401381-855A-4A4B-9BC7-945180DF9AFE");
		public static readonly Guid PermissionSetDeletedIdentifier = new Guid("4C922257-3554-4A99-BC41-D90A75D1AB89");
		public static readonly Guid PermissionSetNameChangedIdentifier = new Guid("19899ECD-E580-449F-97A4-56873933D07C");
		public static readonly Guid PermissionSetUpdatedIdentifier = new Guid("D242846A-0AC2-4824-A605-2746ED86AEBA");

		public AuditPermissionSetEventBase()
		{
			PartialClassInitializer<AuditPermissionSetEventBase>.Initialize(this);
		}

		private static IEnumerable<IAuditEventType> _eventTypes;
		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// Cached after first read in the order Created, Deleted, NameChanged, Updated,
				// which differs from the order the Guid fields are declared.
				return _eventTypes ?? (_eventTypes = new IAuditEventType[]
				{
					PermissionSetCreated,
					PermissionSetDeleted,
					PermissionSetNameChanged,
					PermissionSetUpdated
				});
			}
		}

		public static IAuditEventType PermissionSetCreated
		{
			get
			{
				return new SimpleAuditEventType<IAuditPermissionSetEvent>(PermissionSetCreatedIdentifier, "Access Level Created", "When an access level is added", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("created access level <{0}>", item), "Access Level: the name of the access level");
			}
		}

		public static IAuditEventType PermissionSetDeleted
		{
			get
			{
				// Deleted is the one kind here chained through SetDbTarget(false).
				return new SimpleAuditEventType<IAuditPermissionSetEvent>(PermissionSetDeletedIdentifier, "Access Level Deleted", "When an access level is deleted", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("deleted access level <{0}>", item), "Access Level: the name of the access level").SetDbTarget(false);
			}
		}

		public static IAuditEventType PermissionSetNameChanged
		{
			get
			{
				// The new name comes from data.Get("newName"), so renaming <Viewer> to <Reader>
				// gives "renamed access level <Viewer> to <Reader>".
				return new SimpleAuditEventType<IAuditPermissionSetEvent>(PermissionSetNameChangedIdentifier, "Access Level Renamed", "When an access level is renamed", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("renamed access level <{0}> to <{1}>", item, data.Get("newName")), "Access Level: the name of the access level\nNew Name: the new name of the access level");
			}
		}

		public static IAuditEventType PermissionSetUpdated
		{
			get
			{
				// Unlike the folder update message, this one calls data.GetPermissionSetUpdates()
				// whatever the status and wraps the result in parentheses after the access level
				// name. Status does not change the wording.
				return new SimpleAuditEventType<IAuditPermissionSetEvent>(PermissionSetUpdatedIdentifier, "Access Level Updated", "When access level attributes are changed", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("updated access level <{0}> ({1})", item, data.GetPermissionSetUpdates()), "Access Level: the name of the access level\nAdd Entries: (boolean) whether or not the Add Entries permission is enabled\nGrant Add Entries: (boolean) whether or not the Grant Add Entries permission is enabled\n... etc for each permission");
			}
		}
	}

	[ActiveRecord( DiscriminatorValue = "AuditPermissionEvent", Lazy = true )]
	public partial class AuditPermissionSetEvent : AuditPermissionSetEventBase
	{
	}
}
