/*
 * Describes one kind of audit event in code and builds events of type T from it. The constructor
 * fixes every field except the unused flag, which only NotUsed can set. NewEvent gets a new T from
 * the repository and sets its session, assigned type, status, comment and JSON data. It then
 * copies an id and a name from each related object that is present. Instances compare equal and
 * hash by Identifier alone, so two event types with the same Guid count as one whatever their
 * other fields hold.
 */
using System;
using NHibernate;
using MelveTec;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Used to create audit event types in code.
	/// </summary>
	public class SimpleAuditEventType<T> : IAuditEventType, IEquatable<IAuditEventType>
		where T : IAuditEvent
	{
		private readonly Guid _identifier;
		private readonly string _name;
		private readonly string _description;
		private readonly ItemType _itemType;
		private readonly string[] _category;
		private readonly Func<AuditArguments, string> _getMessage;
		private readonly string _documentation;
		private bool _unused;

		/// <summary>
		/// Create a simple audit event type.
		/// </summary>
		public SimpleAuditEventType(Guid identifier, string name, string description, ItemType? itemType, string[] categories, Func<AuditArguments, string> getMessage, string documentation = "")
		{
			_identifier = identifier;
			_name = name;
			_description = description;
			// A null item type becomes ItemType.None, so callers may pass null when the event
			// concerns no item.
			_itemType = itemType ?? ItemType.None;
			_category = categories;
			_getMessage = getMessage;
			_documentation = documentation;
			_unused = false;
		}

		/// <summary>
		/// Sets the flag and returns the same instance, so it can be chained onto the constructor
		/// call; nothing clears the flag again.
		/// </summary>
		public SimpleAuditEventType<T> NotUsed()
		{
			_unused = true;
			return this;
		}

		public Guid Identifier
		{
			get { return _identifier; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string Description
		{
			get { return _description; }
		}

		public ItemType ItemType
		{
			get { return _itemType; }
		}

		public string[] Category
		{
			get { return _category; }
		}

		public Func<AuditArguments, string> GetMessage
		{
			get { return _getMessage; }
		}

		public string Documentation
		{
			get { return _documentation; }
		}

		public bool Unused
		{
			get { return _unused; }
		}

		public IAuditEvent NewEvent(DataRepository repo, IAuditSession session, IAssignedAuditEventType assignedEventType, AuditObjects ao)
		{
			var e = repo.New<T>();
			e.Session = session;
			e.AssignedEventType = assignedEventType;

			e.Status = ao.Status;
			e.UsageComment = ao.UsageComment;
			// The audit data is stored as one serialized JSON string rather than as separate
			// fields.
			e.JsonString = AuditData.SerializeJson(ao.AuditData);
			// A null related object leaves its id and name fields as repo.New<T> made them;
			// arguments with only User set, for example, fill UserId and UserName and none of the
			// other pairs.
			if (ao.ClientConfig != null)
			{
				e.ClientConfigId = ao.ClientConfig.AuditId;
				e.ClientConfigName = ao.ClientConfig.AuditName;
			}
			if (ao.CredentialObject != null)
			{
				e.CredentialObjectId = ao.CredentialObject.AuditId;
				e.CredentialObjectName = ao.CredentialObject.AuditName;
			}
			if (ao.ParentCredentialObject != null)
			{
				e.ParentCredentialObjectId = ao.ParentCredentialObject.AuditId;
				e.ParentCredentialObjectName = ao.ParentCredentialObject.AuditName;
			}
			if (ao.CredObjAction != null)
			{
				e.CredObjActionId = ao.CredObjAction.AuditId;
				e.CredObjActionName = ao.CredObjAction.AuditName;
			}
			if (ao.PasswordProfile != null)
			{
				e.PasswordProfileId = ao.PasswordProfile.AuditId;
				e.PasswordProfileName = ao.PasswordProfile.AuditName;
			}
			if (ao.Role != null)
			{
				e.RoleId = ao.Role.AuditId;
				e.RoleName = ao.Role.AuditName;
			}
			if (ao.SubRole != null)
			{
				e.SubRoleId = ao.SubRole.AuditId;
				e.SubRoleName = ao.SubRole.AuditName;
			}
			if (ao.User != null)
			{
				e.UserId = ao.User.AuditId;
				e.UserName = ao.User.AuditName;
			}
			if (ao.Notification != null)
			{
				e.NotificationId = ao.Notification.AuditId;
				e.NotificationName = ao.Notification.AuditName;
			}
			if (ao.CredentialHost != null)
			{
				e.CredentialHostId = ao.CredentialHost.AuditId;
				e.CredentialHostName = ao.CredentialHost.AuditName;
			}
			if (ao.UserPolicy != null)
			{
				e.UserPolicyId = ao.UserPolicy.AuditId;
				e.UserPolicyName = ao.UserPolicy.AuditName;
			}
			if (ao.ChallengePolicy != null)
			{
				e.ChallengePolicyId = ao.ChallengePolicy.AuditId;
				e.ChallengePolicyName = ao.ChallengePolicy.AuditName;
			}
			if (ao.Question != null)
			{
				e.QuestionId = ao.Question.AuditId;
				e.QuestionName = ao.Question.AuditName;
			}
			// Enrolled is copied only when it has a value, so a missing value never overwrites the
			// field.
			if (ao.Enrolled.HasValue)
			{
				e.Enrolled = ao.Enrolled;
			}

			// EmailTemplate is taken as a name directly, with no id to copy.
			if (ao.EmailTemplate != null)
			{
				e.EmailTemplateName = ao.EmailTemplate;
			}

			return e;
		}

		public bool Equals(IAuditEventType other)
		{
			// A null argument is unequal; any IAuditEventType with the same Identifier is equal,
			// even one of another class.
			if (other == null) return false;
			return Identifier.Equals(other.Identifier);
		}

		public override bool Equals(object obj)
		{
			var other = obj as IAuditEventType;
			return Equals(other);
		}

		public override int GetHashCode()
		{
			return Identifier.GetHashCode();
		}
	}
}
