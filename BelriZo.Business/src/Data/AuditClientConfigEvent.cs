/*
 * Persisted audit event that links each row to one ClientConfig, plus a static catalogue of three
 * event types that format log messages about a client configuration. The ClientConfig setter and
 * SetTarget both go through SetClientConfig. That keeps the field, the configuration's
 * AuditClientConfigEvents collection and the property-changed notification changing together.
 * AvailableEventTypes builds its array once from the three type getters and hands back that same
 * array afterwards.
 */
using System;
using System.Collections.Generic;
using BelriZo;
using Castle.ActiveRecord;
namespace BelriZo.Business.Data
{
	[ActiveRecord(DiscriminatorValue = "AuditClientConfigEvent", Lazy = true)]
	public class AuditClientConfigEvent : AuditClientConfigEventBase
	{
	}
	public abstract class AuditClientConfigEventBase : AuditEvent, IAuditClientConfigEvent
	{
		// Client Configuration Events
		public const string ParentCategory = "Client Configuration Events";
		public static readonly System.Guid ClientConfigCreatedIdentifier = new Guid("A04C7EFC-9CA4-4181-99D7-724FC33CBEC1");
		public static readonly System.Guid ClientConfigUpdatedIdentifier = new Guid("DB6BF8BC-B862-4F46-9C40-2F5B5F18ADFD");
		public static readonly System.Guid ClientConfigDeletedIndentifier = new Guid("63FF6D66-D3FB-402E-BACD-192ADA149B47");

		public const string ClientConfigProperty = "ClientConfig";
		public static readonly Type ItemType = typeof(ClientConfig);

		private IClientConfig _clientConfig;

		private static IEnumerable<IAuditEventType> _eventTypes;

		public AuditClientConfigEventBase()
		{
			SelviTia.Support.PartialClassInitializer<AuditClientConfigEventBase>.Initialize(this);
		}
		/// <summary>
		/// Castle ActiveRecord maps this as a many-to-one on the ClientConfigId column and reads
		/// and writes _clientConfig directly, so rows loaded from the database bypass
		/// SetClientConfig's collection sync and notification.
		/// </summary>
		[BelongsTo("ClientConfigId", Type=typeof(ClientConfig), Access=PropertyAccess.FieldLowercaseUnderscore)]
		public virtual IClientConfig ClientConfig {
			get { return _clientConfig; }
			set {
				SetClientConfig(value, SelviTia.Support.SetOptions.Default);
			}
		}
		/// <summary>
		/// Returns at once when the same reference is already held, so reassigning the current
		/// value fires no notification. Otherwise, unless Bidirectional is explicitly False, the
		/// event leaves the old configuration's collection and joins the new one's, and the
		/// Contains checks stop duplicate adds. Passing null only detaches. The casts need the
		/// runtime type to be AuditClientConfigEvent.
		/// </summary>
		public virtual void SetClientConfig(IClientConfig value, SelviTia.Support.SetOptions options) {
			if (! object.ReferenceEquals(_clientConfig, value)) {
				IClientConfig __old = _clientConfig;
				_clientConfig = value;
				if (!(options.Bidirectional == SelviTia.Support.BooleanOrDefault.False)) {
					if (__old != null && __old.AuditClientConfigEvents.Contains((AuditClientConfigEvent)this)) { __old.AuditClientConfigEvents.Remove((AuditClientConfigEvent)this); }
					if (value != null && !value.AuditClientConfigEvents.Contains((AuditClientConfigEvent)this)) { value.AuditClientConfigEvents.Add((AuditClientConfigEvent)this); }
				}
				NotifyPropertyChanged(ClientConfigProperty);
			}
		}

		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// Cached in a static field on first read. Each type getter builds a new instance
				// per call, so reading ClientConfigCreated directly gives a different object from
				// the cached one.
				return _eventTypes ?? (_eventTypes = new [] {
					ClientConfigCreated,
					ClientConfigUpdated,
					ClientConfigDeleted
				});
			}
		}
		public static IAuditEventType ClientConfigCreated
		{
			get { return new SimpleAuditEventType<IAuditClientConfigEvent>(
				identifier: ClientConfigCreatedIdentifier,
				name: "Client Config Created",
				description: "When a client configuration is created",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("created client config <{0}>", item),
				help: "Client Config: the name of the client configuration");
			} }
		public static IAuditEventType ClientConfigUpdated
		{
			get { return new SimpleAuditEventType<IAuditClientConfigEvent>(
				identifier: ClientConfigUpdatedIdentifier,
				name: "Client Config Updated",
				description: "When a client configuration is updated",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("renamed client config <{0}> to <{1}>", item, data.Get("newName")),
				help: "Client Config: the name of the client configuration\nNew Name: the new name of the client configuration");
			} }
		public static IAuditEventType ClientConfigDeleted
		{
			get { return new SimpleAuditEventType<IAuditClientConfigEvent>(
				identifier: ClientConfigDeletedIndentifier,
				name: "Client Config Deleted",
				description: "When a client configuration is deleted",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("deleted client config <{0}>", item),
				help: "Client Config: the name of the client configuration").SetDbTarget(false);
			} }

		// overrides

		public override void SetTarget(object target) {
			// A target that is not an IClientConfig becomes null through the as cast, which clears
			// any existing link.
			SetClientConfig(target as IClientConfig, SelviTia.Support.SetOptions.OneSide);
		}
	}
}
