/*
 * Defines the folder audit event kinds. The abstract base holds fixed Guid identifiers and one
 * static getter per kind. Each getter builds a SimpleAuditEventType from a display name, a
 * description, the CredentialGroup item type, the "Folder Events" category, a message lambda and
 * help text. AvailableEventTypes gathers the five kinds into one array on first read. The concrete
 * class maps to ActiveRecord discriminator "AuditCredentialGroupEvent" and loads lazily.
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
	public abstract partial class AuditCredentialGroupEventBase : AuditEvent, IAuditCredentialGroupEvent
	{
		/// <summary>
		/// This is the only category passed to every kind here, so all five are grouped under this
		/// label.
		/// </summary>
		public const string ParentCategory = "Folder Events";
		public static readonly Type ItemType = typeof(CredentialGroup);
		/// <summary>
		/// Each kind is keyed by one of these literal Guids. A new kind needs its own distinct Guid
		/// and an entry in AvailableEventTypes.
		/// </summary>
		public static readonly Guid CredentialGroupCreatedIdentifier = new Guid("524DCA3F-C0E7-417C-95D3-689E8D9AFDCD");
		public static readonly Guid CredentialGroupDeletedIdentifier = new Guid("5B56577E-C996-4010-B5A3-D314F92EB295");
		public static readonly Guid CredentialGroupUpdatedIdentifier = new Guid("3E346579-25E8-4B32-9A57-27D567974BC3");
		public static readonly Guid CredentialGroupMovedIdentifier = new Guid("5B695289-2F35-449F-9F2C-0461B03BDF27");
		public static readonly Guid PrivateFolderCreatedIdentifer = new Guid("4BB792A7-F20A-4A10-B5C1-525031D8593E");

		public AuditCredentialGroupEventBase()
		{
			// Hands each new instance to the initializer keyed by this base type, which includes
			// every construction of the concrete subclass.
			PartialClassInitializer<AuditCredentialGroupEventBase>.Initialize(this);
		}

		private static IEnumerable<IAuditEventType> _eventTypes;
		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// The null-coalescing assignment builds the array once and reuses it. The getters
				// create a new object on every call, so a later direct read returns an instance
				// that is not the one held here. With no lock, two first reads at once may each
				// build an array.
				return _eventTypes ?? (_eventTypes = new IAuditEventType[]
				{
					CredentialGroupCreated,
					CredentialGroupDeleted,
					CredentialGroupUpdated,
					CredentialGroupMoved,
					PrivateCredentialGroupCreated
				});
			}
		}

		public static IAuditEventType CredentialGroupCreated
		{
			get
			{
				// Success(status) picks the wording. For item "Root/Team", a success reads
				// "created folder <Root/Team>", and otherwise "created a folder in <Root/Team>".
				return new SimpleAuditEventType<IAuditCredentialGroupEvent>(CredentialGroupCreatedIdentifier, "Folder Created", "When a user creates a new folder in the client", ItemType, new[] { ParentCategory }, (item, data, status) => Success(status) ? String.Format("created folder <{0}>", item) : String.Format("created a folder in <{0}>", item), "Folder: the full path of the folder");
			}
		}

		public static IAuditEventType CredentialGroupDeleted
		{
			get
			{
				// Unlike the other folder kinds, this one is chained through SetDbTarget(false)
				// before it is returned.
				return new SimpleAuditEventType<IAuditCredentialGroupEvent>(CredentialGroupDeletedIdentifier, "Folder Deleted", "When a user deletes a folder and its contents in the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("deleted folder <{0}>", item), "Folder: the full path of the folder").SetDbTarget(false);
			}
		}

		public static IAuditEventType CredentialGroupUpdated
		{
			get
			{
				// The text from data.GetFolderUpdates() is appended right after the closing
				// bracket only on success. A failure yields just "updated folder <X>".
				return new SimpleAuditEventType<IAuditCredentialGroupEvent>(CredentialGroupUpdatedIdentifier, "Folder Updated", "When a user updates a folder in the client", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("updated folder <{0}>{1}", item, Success(status) ? data.GetFolderUpdates() : ""), "Folder: the full path of the folder\nOld Name: the old name of the folder\nOld Proxy Username: the old placeholder username\nOld Proxy Password: the old placeholder password\nNew Name: the new name of the folder\nNew Proxy Username: the new placeholder username\nNew Proxy Password: the new placeholder password");
			}
		}

		public static IAuditEventType CredentialGroupMoved
		{
			get
			{
				// On success the target comes from data.Get("newParent"), giving "moved folder <A>
				// to <B>". On failure, only the moved folder is named.
				return new SimpleAuditEventType<IAuditCredentialGroupEvent>(CredentialGroupMovedIdentifier, "Folder Moved", "When a user moves a folder in the client", ItemType, new[] { ParentCategory }, (item, data, status) => Success(status) ? String.Format("moved folder <{0}> to <{1}>", item, data.Get("newParent")) : String.Format("moved folder <{0}>", item), "Folder: the full path of the folder\nNew Parent: the full path of the new parent of the folder");
			}
		}

		public static IAuditEventType PrivateCredentialGroupCreated
		{
			get
			{
				// Only the "for" value from data reaches the message; item and status are ignored.
				return new SimpleAuditEventType<IAuditCredentialGroupEvent>(PrivateFolderCreatedIdentifer, "Private Folder Created", "When a private folder is created", ItemType, new[] { ParentCategory }, (item, data, status) => String.Format("created a private folder for user <{0}>", data.Get("for")), "Folder: the full path of the folder\nFor: the username of the user for whom the private folder was created");
			}
		}
	}

	[ActiveRecord( DiscriminatorValue = "AuditCredentialGroupEvent", Lazy = true )]
	public partial class AuditCredentialGroupEvent : AuditCredentialGroupEventBase
	{
	}
}
