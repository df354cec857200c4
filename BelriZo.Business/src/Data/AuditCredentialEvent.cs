/*
 * Persisted audit event kind for credential entries that carries only a static catalogue of seven
 * event types. They cover password fetches, offline sync, and entry create, delete, update and
 * move. No entity link or SetTarget override is declared. Several message formatters branch on
 * AuditEvent.Success(status) and add detail only when the action succeeded. They also pull extra
 * values from the event data by key. AvailableEventTypes builds its array once from the seven
 * getters.
 */
using System;
using System.Collections.Generic;
using BelriZo;
using Castle.ActiveRecord;
namespace BelriZo.Business.Data
{
	[ActiveRecord(DiscriminatorValue = "AuditCredentialEvent", Lazy = true)]
	public class AuditCredentialEvent : AuditCredentialEventBase
	{
	}
	public abstract class AuditCredentialEventBase : AuditEvent, IAuditCredentialEvent
	{
		// Entry Events
		public const string ParentCategory = "Entry Events";
		public static readonly System.Guid OfflineSyncIdentifier = new Guid("BCA95B41-6EB9-4F1A-AED6-EB2F6411EEBA");
		public static readonly System.Guid PasswordFetchedIdentifier = new Guid("B5FC72B7-51E3-4A18-8AA4-3BC8DE200E46");
		public static readonly System.Guid CredentialCreatedIdentifier = new Guid("0B7DBB4A-A8B3-49A5-8D31-C45406AE3779");
		public static readonly System.Guid CredentialDeletedIdentifier = new Guid("35F28FE6-C52A-4B63-A5B4-C16FFB99E35D");
		public static readonly System.Guid CredentialUpdatedIdentifier = new Guid("7CCA1F22-FD6D-4910-B87C-E5776E193E9C");
		public static readonly System.Guid CredentialMovedIdentifier = new Guid("65CF95EC-918A-417C-9366-BEFA97B69544");
		public static readonly System.Guid PasswordFetchFailedIdentifier = new Guid("A62B495E-BF7D-48B3-BD87-6D2B9EF59DF7");

		public static readonly Type ItemType = typeof(Credential);


		private static IEnumerable<IAuditEventType> _eventTypes;

		public AuditCredentialEventBase()
		{
			SelviTia.Support.PartialClassInitializer<AuditCredentialEventBase>.Initialize(this);
		}

		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// Cached on first read in declaration order. Every getter returns a fresh
				// SimpleAuditEventType per call, so the cached instances differ from those read
				// directly.
				return _eventTypes ?? (_eventTypes = new [] {
					OfflineSync,
					PasswordFetched,
					CredentialCreated,
					CredentialDeleted,
					CredentialUpdated,
					CredentialMoved,
					PasswordFetchFailed
				});
			}
		}

		public static IAuditEventType OfflineSync
		{
			get { return new SimpleAuditEventType<IAuditCredentialEvent>(
				identifier: OfflineSyncIdentifier,
				name: "Offline Sync",
				description: "When entry's are sent to the client for offline caching",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("fetched {0} password for <{1}> - offline sync", data.GetHistorical("historical"), item),
				help: "Entry: the full path of the entry\nHistorical: (boolean) whether or not the password fetched was historical [default: false]");
			} }
		public static IAuditEventType PasswordFetched
		{
			get { return new SimpleAuditEventType<IAuditCredentialEvent>(
				identifier: PasswordFetchedIdentifier,
				name: "Password Fetched",
				description: "When a entry's password is sent to the client",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("fetched {0} password for <{1}>", data.GetHistorical("historical"), item),
				help: "Entry: the full path of the entry\nHistorical: (boolean) whether or not the password fetched was historical [default: false]");
			} }
		public static IAuditEventType CredentialCreated
		{
			get { return new SimpleAuditEventType<IAuditCredentialEvent>(
				identifier: CredentialCreatedIdentifier,
				name: "Entry Created",
				description: "When an entry is created through the client",
				itemType: typeof(CredentialObject),
				parents: new []{ ParentCategory },
				message: (item, data, status) => AuditEvent.Success(status) ? string.Format ("created entry <{0}>", item) : string.Format("created an entry in <{0}>", item),
				help: "Entry Or Folder: the full path of the entry if successful, or the full path of the parent folder if unsuccessful");
			} }
		public static IAuditEventType CredentialDeleted
		{
			get { return new SimpleAuditEventType<IAuditCredentialEvent>(
				identifier: CredentialDeletedIdentifier,
				name: "Entry Deleted",
				description: "When an entry is deleted through the client",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("deleted entry <{0}>", item),
				help: "Entry: the full path of the entry").SetDbTarget(false);
			} }
		public static IAuditEventType CredentialUpdated
		{
			get { return new SimpleAuditEventType<IAuditCredentialEvent>(
				identifier: CredentialUpdatedIdentifier,
				name: "Entry Updated",
				description: "When an entry's fields are updated through the client",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format ("updated entry <{0}>{1}", item, AuditEvent.Success (status) ? data.GetCredentialUpdates () : ""),
				help: "Entry: the full path of the entry\nOld Name: the old name of the entry\nOld Username: the old username\nOld Url: the old url\nOld Expiry Date: the old expiry date in yyyy-mm-dd HH:mm format\nOld Proxy Username: the old placeholder username\nOld Proxy Password: the old placeholder password\nNew Name: the new name of the entry\nNew Password: (boolean) whether the password was updated [default: false]\nNew Username: the new username\nNew Url: the new url\nNew Notes: (boolean) whether the notes were updated [default: false]\nNew Expiry Date: the new expiry date in yyyy-mm-dd HH:mm format\nNew Proxy Username: the new placeholder username\nNew Proxy Password: the new placeholder password\nRemoved Post Urls: the list of removed post urls\nRemoved Redirect Urls: the list of remove redirect urls\nAdded Post Urls: the list of added post urls\nAdded Redirect Urls: the list of added redirect urls");
			} }
		public static IAuditEventType CredentialMoved
		{
			get { return new SimpleAuditEventType<IAuditCredentialEvent>(
				identifier: CredentialMovedIdentifier,
				name: "Entry Moved",
				description: "When an entry is moved through the client",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => AuditEvent.Success(status) ? string.Format("moved entry <{0}> to <{1}>", item, data.Get("newParent")) : string.Format("moved entry <{0}>", item),
				help: "Entry: the full path of the entry\nNew Parent: the full path of the new parent of the entry");
			} }
		public static IAuditEventType PasswordFetchFailed
		{
			get { return new SimpleAuditEventType<IAuditCredentialEvent>(
				identifier: PasswordFetchFailedIdentifier,
				name: "Password Fetch Failed",
				description: "When a user requests a password to which they have no access (through the client)",
				itemType: null,
				parents: new []{ ParentCategory },
				message: null,
				help: "").NotUsed();
			} }
	}

}
