/*
 * Persisted audit event linked to one ConfigRule, plus a static catalogue of three event types
 * whose messages name the rule and the user or role it applies to. The ConfigRule setter and
 * SetTarget both route through SetConfigRule. That keeps the field, the rule's
 * AuditConfigRuleEvents collection and the change notification in step. AvailableEventTypes builds
 * its array once from the three getters.
 */
using System;
using System.Collections.Generic;
using BelriZo;
using Castle.ActiveRecord;
namespace BelriZo.Business.Data
{
	[ActiveRecord(DiscriminatorValue = "AuditConfigRuleEvent", Lazy = true)]
	public class AuditConfigRuleEvent : AuditConfigRuleEventBase
	{
	}
	public abstract class AuditConfigRuleEventBase : AuditEvent, IAuditConfigRuleEvent
	{
		// Client Configuration Rule Events
		public const string ParentCategory = "Client Configuration Rule Events";
		public static readonly System.Guid ConfigRuleCreatedIdentifier = new Guid("67A40213-5286-41D5-A403-761B4AC99F77");
		public static readonly System.Guid ConfigRuleUpdatedIdentifier = new Guid("1910057D-2AFC-4137-B19F-2446F98B9009");
		public static readonly System.Guid ConfigRuleDeletedIndentifier = new Guid("84F0F539-6177-4F26-AEDC-F0A63AE9625A");

		public const string ConfigRuleProperty = "ConfigRule";
		public static readonly Type ItemType = typeof(ClientConfig);

		private IConfigRule _configRule;

		private static IEnumerable<IAuditEventType> _eventTypes;

		public AuditConfigRuleEventBase()
		{
			SelviTia.Support.PartialClassInitializer<AuditConfigRuleEventBase>.Initialize(this);
		}
		/// <summary>
		/// Many-to-one on the ConfigRuleId column with direct access to _configRule, so rows loaded
		/// by ActiveRecord skip SetConfigRule's collection sync and notification.
		/// </summary>
		[BelongsTo("ConfigRuleId", Type=typeof(ConfigRule), Access=PropertyAccess.FieldLowercaseUnderscore)]
		public virtual IConfigRule ConfigRule {
			get { return _configRule; }
			set {
				SetConfigRule(value, SelviTia.Support.SetOptions.Default);
			}
		}
		/// <summary>
		/// Assigning the reference already held is a no-op. Otherwise, unless Bidirectional is
		/// explicitly False, the event is removed from the old rule's AuditConfigRuleEvents and
		/// added to the new rule's when absent. Passing null detaches without attaching anywhere.
		/// NotifyPropertyChanged fires once per real change, after the collections are updated.
		/// </summary>
		public virtual void SetConfigRule(IConfigRule value, SelviTia.Support.SetOptions options) {
			if (! object.ReferenceEquals(_configRule, value)) {
				IConfigRule __old = _configRule;
				_configRule = value;
				if (!(options.Bidirectional == SelviTia.Support.BooleanOrDefault.False)) {
					if (__old != null && __old.AuditConfigRuleEvents.Contains((AuditConfigRuleEvent)this)) { __old.AuditConfigRuleEvents.Remove((AuditConfigRuleEvent)this); }
					if (value != null && !value.AuditConfigRuleEvents.Contains((AuditConfigRuleEvent)this)) { value.AuditConfigRuleEvents.Add((AuditConfigRuleEvent)this); }
				}
				NotifyPropertyChanged(ConfigRuleProperty);
			}
		}

		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// Cached on first read; each getter builds a new instance on every call, so direct
				// reads differ from the cached objects.
				return _eventTypes ?? (_eventTypes = new [] {
					ConfigRuleCreated,
					ConfigRuleUpdated,
					ConfigRuleDeleted
				});
			}
		}
		public static IAuditEventType ConfigRuleCreated
		{
			get { return new SimpleAuditEventType<IAuditConfigRuleEvent>(
				identifier: ConfigRuleCreatedIdentifier,
				name: "Client Config Rule Created",
				description: "When a client configuration rule is created",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("added client config rule <{0}> for {1}", item, data.GetUserOrRole("user", "role", true)),
				help: "Client Config: the name of the associated client configuration\nUser: the name of the user to whom the rule is applied, if applicable\nRole: the name of the role to which the rule is applied, if applicable");
			} }
		public static IAuditEventType ConfigRuleUpdated
		{
			get { return new SimpleAuditEventType<IAuditConfigRuleEvent>(
				identifier: ConfigRuleUpdatedIdentifier,
				name: "Client Config Rule Updated",
				description: "When a client configuration rule is updated",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("updated client config rule <{0}> for {1}", item, data.GetUserOrRole("user", "role", true)),
				help: "Client Config: the name of the associated client configuration\nUser: the name of the user to whom the rule is applied, if applicable\nRole: the name of the role to which the rule is applied, if applicable");
			} }
		public static IAuditEventType ConfigRuleDeleted
		{
			get { return new SimpleAuditEventType<IAuditConfigRuleEvent>(
				identifier: ConfigRuleDeletedIndentifier,
				name: "Client Config Rule Deleted",
				description: "When a client configuration rule is deleted",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("deleted client config rule <{0}> for {1}", item, data.GetUserOrRole("user", "role", true)),
				help: "Client Config: the name of the associated client configuration\nUser: the name of the user to whom the rule is applied, if applicable\nRole: the name of the role to which the rule is applied, if applicable").SetDbTarget(false);
			} }

		// overrides

		public override void SetTarget(object target) {
			// The as cast yields null for a target that is not an IConfigRule, which clears the
			// link; OneSide options are passed instead of the setter's Default.
			SetConfigRule(target as IConfigRule, SelviTia.Support.SetOptions.OneSide);
		}
	}
}
