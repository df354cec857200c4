/*
 * Persisted audit event kind for comment triggers that holds only a static catalogue of four event
 * types formatting messages about a trigger. It declares no entity link and no SetTarget override.
 * AvailableEventTypes builds its array once from the four type getters and reuses it on later
 * reads.
 */
using System;
using System.Collections.Generic;
using BelriZo;
using Castle.ActiveRecord;
namespace BelriZo.Business.Data
{
	/// <summary>
	/// Rows carrying this discriminator value load as AuditCommentTriggerEvent within the
	/// AuditEvent inheritance mapping.
	/// </summary>
	[ActiveRecord(DiscriminatorValue = "AuditCommentTriggerEvent", Lazy = true)]
	public class AuditCommentTriggerEvent : AuditCommentTriggerEventBase
	{
	}
	public abstract class AuditCommentTriggerEventBase : AuditEvent, IAuditCommentTriggerEvent
	{
		// Comment Trigger Events
		public const string ParentCategory = "Comment Trigger Events";
		public static readonly System.Guid CommentTriggerCreatedIdentifier = new Guid("31B6CCCD-81EF-4006-9E5B-0CBEDCBB8F79");
		public static readonly System.Guid CommentTriggerDeletedIdentifier = new Guid("BE9C49C3-60BC-4B0C-BFEB-1F0445CD0DF4");
		public static readonly System.Guid CommentTriggerUpdatedIdentifier = new Guid("515C9732-D0B7-427D-B49A-F2B4E0A9A5CA");
		public static readonly System.Guid CommentTriggerNameChangedIdentifier = new Guid("4B49DFCF-EDB5-418F-A966-A20DE4C38B61");

		public static readonly Type ItemType = typeof(CommentTrigger);



		private static IEnumerable<IAuditEventType> _eventTypes;

		public AuditCommentTriggerEventBase()
		{
			SelviTia.Support.PartialClassInitializer<AuditCommentTriggerEventBase>.Initialize(this);
		}

		public static IEnumerable<IAuditEventType> AvailableEventTypes
		{
			get
			{
				// Cached on first read. The order here (created, deleted, renamed, updated)
				// differs from the order the getters are declared in. Each getter returns a fresh
				// instance per call, so direct reads are not the cached objects.
				return _eventTypes ?? (_eventTypes = new [] {
					CommentTriggerCreated,
					CommentTriggerDeleted,
					CommentTriggerNameChanged,
					CommentTriggerUpdated
				});
			}
		}
		public static IAuditEventType CommentTriggerCreated
		{
			get { return new SimpleAuditEventType<IAuditCommentTriggerEvent>(
				identifier: CommentTriggerCreatedIdentifier,
				name: "Comment Trigger Created",
				description: "When a comment trigger is added through the client",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("created comment trigger <{0}>", item),
				help: "Comment Trigger: the name of the comment trigger");
			} }
		public static IAuditEventType CommentTriggerDeleted
		{
			get { return new SimpleAuditEventType<IAuditCommentTriggerEvent>(
				identifier: CommentTriggerDeletedIdentifier,
				name: "Comment Trigger Deleted",
				description: "When a comment trigger is deleted through the client",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("deleted comment trigger <{0}>", item),
				help: "Comment Trigger: the name of the comment trigger");
			} }
		public static IAuditEventType CommentTriggerUpdated
		{
			// Same message shape as created and deleted with only the verb changed; it reads no
			// newName, because renaming is logged through the separate CommentTriggerNameChanged
			// type.
			get { return new SimpleAuditEventType<IAuditCommentTriggerEvent>(
				identifier: CommentTriggerUpdatedIdentifier,
				name: "Comment Trigger Updated",
				description: "When a comment trigger is updated through the client",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("updated comment trigger <{0}>", item),
				help: "Comment Trigger: the name of the comment trigger");
			} }
		public static IAuditEventType CommentTriggerNameChanged
		{
			get { return new SimpleAuditEventType<IAuditCommentTriggerEvent>(
				identifier: CommentTriggerNameChangedIdentifier,
				name: "Comment Trigger Renamed",
				description: "When a comment trigger is renamed through the client",
				itemType: ItemType,
				parents: new []{ ParentCategory },
				message: (item, data, status) => string.Format("renamed comment trigger <{0}> to <{1}>", item, data.Get("newName")),
				help: "Comment Trigger: the name of the comment trigger\nNew Name: the new name of the comment trigger");
			} }
	}

}
