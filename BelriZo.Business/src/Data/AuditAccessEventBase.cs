/*
 * Defines audit events about access levels on entries and folders. Each event points to an access
 * row as its Target. The class also publishes the catalogue of access event types under one
 * category. Every event type comes from a static property that returns a SimpleAuditEventType with
 * a fixed Guid id, name and description, and the five types in use also get an item type, title
 * builder and help text. AvailableEventTypes gathers all seven into one cached array. Target can
 * change through the property or either SetTarget overload, and each raises change notification
 * and the per-change hook only when the reference actually differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Validators.Utilities;

using Pleasant.Extensions;

using SelviTia.Support;
using SelviTia.Support.Wpf;
using System.Windows;
using System.Collections;
using System.Windows.Markup;

#line 1 "AuditAccessEventBase.cs"
using BelriZo.Business;


#line 30 "AuditAccessEventBase.cs"
namespace BelriZo.Business.Data
{
	public abstract partial class AuditAccessEventBase : BelriZo.Business.Data.AuditEvent, IAuditAccessEvent
	{
		/// <summary>
		/// The partial OnInitializing hook runs before PartialClassInitializer is applied to this
		/// instance. A partial method with no body elsewhere turns that call into nothing.
		/// </summary>
		public AuditAccessEventBase()
		{
			OnInitializing();
			SelviTia.Support.PartialClassInitializer<AuditAccessEventBase>.Initialize(this);
		}
		/// <summary>
		/// Property name passed to NotifyPropertyChanged whenever Target changes.
		/// </summary>
		public const string TargetProperty = "Target";
		/// <summary>
		/// The single category name shared by all seven event types.
		/// </summary>
		public const string ParentCategory = "Access Level Events";
		private BelriZo.Business.Data.IAccessRow _target;
		/// <summary>
		/// Maps to column TargetId through the _target field, using the concrete AccessRow type.
		/// Insert=false and Update=false stop this association from writing TargetId on insert or
		/// update.
		/// </summary>
		[BelongsTo(@"TargetId", Access=PropertyAccess.FieldLowercaseUnderscore, Insert=false, Update=false, Type=typeof(BelriZo.Business.Data.AccessRow))]
		public virtual BelriZo.Business.Data.IAccessRow Target
		{
			get { return _target; }
			set
			{
				// This is a reference comparison, so assigning the same instance raises no
				// notification and runs no hook, while a different instance always does.
				if (!object.ReferenceEquals(_target, value))
				{
					_target = value;
					NotifyPropertyChanged(TargetProperty);
					OnPerChangeHooks_Target();
				}
			} 
		}
		/// <summary>
		/// Uses the same reference check, notification and hook as the Target setter.
		/// </summary>
		public virtual void SetTarget(IAccessRow value, SetOptions options)
					{
			if (!object.ReferenceEquals(_target, value))
			{
				_target = value;
				NotifyPropertyChanged(TargetProperty);
				OnPerChangeHooks_Target();
			}
		}
		
		/// <summary>
		/// Filled on the first read of AvailableEventTypes and reused after that.
		/// </summary>
		private static IEnumerable<IAuditEventType> _eventTypes = null;
		public static IEnumerable<IAuditEventType> AvailableEventTypes 
		{ 
			get
			{
				// Each event type property returns a new instance on every read. The cached array
				// therefore keeps the instances from the first read, and only the Guid ids match
				// across reads.
				if (_eventTypes == null)
				{
					_eventTypes = new IAuditEventType[]
					{
						AccessRowAdded,
						AccessRowDeleted,
						ExpiredAccessRowDeleted,
						InheritanceBlockSet,
						InheritanceUnblockSet,
						AccessRowChanged,
						AccessSetUpdated,
					};
				}
				return _eventTypes;
			}
		}
		/// <summary>
		/// Item type given to the five event types in use; the two marked NotUsed pass null
		/// instead.
		/// </summary>
		public static readonly System.Type ItemType = typeof(BelriZo.Business.Data.CredentialObject);
	
		/// <summary>
		/// Builds a new descriptor on each read. The title reads "granted access &lt;level&gt; for
		/// item for user-or-role": the level comes from the accessLevel value, the item goes
		/// through AuditData.FixCredObject, and the last part comes from the user or role values.
		/// </summary>
		public static IAuditEventType AccessRowAdded
		{
			get
			{
				return new SimpleAuditEventType<IAuditAccessEvent>(
					id: AccessRowAddedIdentifier,
					name: "Access Added",
					description: "When an access level for an entry or folder is explicitly added",
					itemType: ItemType,
					categoryNames: new [] { ParentCategory },
					titleBuilder: (item, data, status) => string.Format("granted access <{0}> for {1} for {2}",
						data.Get("accessLevel"),
						AuditData.FixCredObject(item),
						data.GetUserOrRole("user", "role"))
,
					contextHelpText: @"Entry Or Folder: the full path of the associated entry or folder
User: the name of the user to whom the access level is granted, if applicable
Role: the name of the user to which the access level is granted, if applicable
Access Level: the name of the access level granted");
			}
		}
		/// <summary>
		/// Fixed id that links every descriptor instance of this event type.
		/// </summary>
		public static readonly System.Guid AccessRowAddedIdentifier = new Guid("4B4924EE-6A51-413E-9E28-9454E6DB4433");
	
		/// <summary>
		/// Same shape as AccessRowAdded, except the title starts with "deleted access".
		/// </summary>
		public static IAuditEventType AccessRowDeleted
		{
			get
			{
				return new SimpleAuditEventType<IAuditAccessEvent>(
					id: AccessRowDeletedIdentifier,
					name: "Access Deleted",
					description: "When an access level for an entry or folder is explicitly deleted",
					itemType: ItemType,
					categoryNames: new [] { ParentCategory },
					titleBuilder: (item, data, status) => string.Format("deleted access <{0}> for {1} for {2}",
						data.Get("accessLevel"),
						AuditData.FixCredObject(item),
						data.GetUserOrRole("user", "role"))
,
					contextHelpText: @"Entry Or Folder: the full path of the associated entry or folder
User: the name of the user to whom the access level is granted, if applicable
Role: the name of the user to which the access level is granted, if applicable
Access Level: the name of the access level removed");
			}
		}
		public static readonly System.Guid AccessRowDeletedIdentifier = new Guid("6114CF5B-8CAF-4AE8-B2B1-9F7138BD0EC1");
	
		/// <summary>
		/// Like AccessRowDeleted, but for rows removed when their time limit ran out; the title
		/// reads "deleted expired access".
		/// </summary>
		public static IAuditEventType ExpiredAccessRowDeleted
		{
			get
			{
				return new SimpleAuditEventType<IAuditAccessEvent>(
					id: ExpiredAccessRowDeletedIdentifier,
					name: "Expired Access Deleted",
					description: "When an access level for an entry or folder is deleted because the time limit expired",
					itemType: ItemType,
					categoryNames: new [] { ParentCategory },
					titleBuilder: (item, data, status) => string.Format("deleted expired access <{0}> for {1} for {2}",
						data.Get("accessLevel"),
						AuditData.FixCredObject(item),
						data.GetUserOrRole("user", "role"))
,
					contextHelpText: @"Entry Or Folder: the full path of the associated entry or folder
User: the name of the user to whom the access level is granted, if applicable
Role: the name of the user to which the access level is granted, if applicable
Access Level: the name of the access level removed");
			}
		}
		public static readonly System.Guid ExpiredAccessRowDeletedIdentifier = new Guid("F16B459A-A7F2-4D2E-B4E2-DC17D1DE3E01");
	
		/// <summary>
		/// The title formats the item directly and reads no event data, unlike the access-row
		/// types.
		/// </summary>
		public static IAuditEventType InheritanceBlockSet
		{
			get
			{
				return new SimpleAuditEventType<IAuditAccessEvent>(
					id: InheritanceBlockSetIdentifier,
					name: "Access Inheritance Blocked",
					description: "When access inheritance is blocked on an entry or folder",
					itemType: ItemType,
					categoryNames: new [] { ParentCategory },
					titleBuilder: (item, data, status) => string.Format("blocked access inheritance at <{0}>",
						item)
,
					contextHelpText: "Entry Or Folder: the full path of the entry or folder on which access inheritance has been blocked");
			}
		}
		public static readonly System.Guid InheritanceBlockSetIdentifier = new Guid("0D2F2A10-99BB-4B73-9490-B79694C3AD26");
	
		/// <summary>
		/// Mirror of InheritanceBlockSet, with "unblocked" in the name and title.
		/// </summary>
		public static IAuditEventType InheritanceUnblockSet
		{
			get
			{
				return new SimpleAuditEventType<IAuditAccessEvent>(
					id: InheritanceUnblockSetIdentifier,
					name: "Access Inheritance Unblocked",
					description: "When access inheritance is unblocked on an entry or folder",
					itemType: ItemType,
					categoryNames: new [] { ParentCategory },
					titleBuilder: (item, data, status) => string.Format("unblocked access inheritance at <{0}>",
						item)
,
					contextHelpText: "Entry Or Folder: the full path of the entry or folder on which access inheritance has been unblocked");
			}
		}
		public static readonly System.Guid InheritanceUnblockSetIdentifier = new Guid("BF6569FB-98C1-4F65-8E84-C0E48A4436D2");
	
		/// <summary>
		/// Marked NotUsed, with no item type, title builder or help text, yet it still appears in
		/// AvailableEventTypes.
		/// </summary>
		public static IAuditEventType AccessRowChanged
		{
			get
			{
				return new SimpleAuditEventType<IAuditAccessEvent>(
					id: AccessRowChangedIdentifier,
					name: "Access Row Changed",
					description: "When an access level for an entry or folder is modified",
					itemType: null,
					categoryNames: new [] { ParentCategory }).NotUsed();
			}
		}
		public static readonly System.Guid AccessRowChangedIdentifier = new Guid("CEEBBB12-B0E2-4717-A7C9-EC4DB3192D6F");
	
		/// <summary>
		/// Like AccessRowChanged, it is declared NotUsed and carries only an id, name, description
		/// and category.
		/// </summary>
		public static IAuditEventType AccessSetUpdated
		{
			get
			{
				return new SimpleAuditEventType<IAuditAccessEvent>(
					id: AccessSetUpdatedIdentifier,
					name: "Access Set Updated",
					description: "When a user or role access set is changed",
					itemType: null,
					categoryNames: new [] { ParentCategory }).NotUsed();
			}
		}
		public static readonly System.Guid AccessSetUpdatedIdentifier = new Guid("CA272F5D-8C68-451D-A7BC-1862159D0E53");

		partial void OnInitializing();
		/// <summary>
		/// Runs after each real change of Target; with no implementation elsewhere it does nothing.
		/// </summary>
		partial void OnPerChangeHooks_Target();
		public override void SetTarget(object target)
		{
			base.SetTarget(target);
			// The base receives the untyped target first. The typed call uses "as", so an object
			// that is not an IAccessRow sets Target to null, with a notification if Target was set
			// before.
			SetTarget(target as BelriZo.Business.Data.IAccessRow, SetOptions.OneSide);
		}
	}
}
