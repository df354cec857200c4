/*
 * Persistent entity for a uniquely named logging filter with an optional start/end time window and
 * a status text. It also holds two many-to-many lists, assigned audit event types and users, each
 * in its own join table. Scalar setters raise a notification only when the value actually changes.
 * The two lists are exposed read-only and are not synchronized with any back-reference here.
 */
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.Data
{
	[ActiveRecord(Lazy=true)]
	public class LoggingFilter
		: LoggingFilterBase
	{
	}

	public abstract class LoggingFilterBase
		: ModellerRecordBase, ILoggingFilter
	{
		
		private DateTimeOffset? _endDate;
		private String _name;
		private DateTimeOffset? _startDate;
		private String _status;
		
		public LoggingFilterBase() 
		: base()
		{
			PartialClassInitializer<LoggingFilterBase>.Initialize(this);
		}		
		
		public const String EndDateProperty = "EndDate";
		/// <summary>
		/// Stored through DateTimeOffsetUtcUserType. Either date may be null for an open-ended
		/// window, and nothing here checks that StartDate precedes EndDate.
		/// </summary>
		[Property(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual DateTimeOffset? EndDate
		{ 
			get {
				return _endDate;
			}
			set {
				// Nullable.Equals treats two nulls as equal and null versus a value as different.
				// DateTimeOffset equality compares instants, so changing 10:00+00:00 to
				// 12:00+02:00 raises no notification and keeps the old offset.
				if (!Nullable.Equals(_endDate, value))
				{
					_endDate = value;
					NotifyPropertyChanged(EndDateProperty);
				}
			}
		 }
		
		public const String NameProperty = "Name";
		/// <summary>
		/// NotNull and Unique are enforced by the database at flush. The setter accepts null or a
		/// duplicate name without complaint.
		/// </summary>
		[Property(ColumnType="String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Unique=true)]
		public virtual String Name
		{ 
			get {
				return _name;
			}
			set {
				if (_name != value)
				{
					_name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		 }
		
		public const String StartDateProperty = "StartDate";
		[Property(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual DateTimeOffset? StartDate
		{ 
			get {
				return _startDate;
			}
			set {
				if (!Nullable.Equals(_startDate, value))
				{
					_startDate = value;
					NotifyPropertyChanged(StartDateProperty);
				}
			}
		 }
		
		public const String StatusProperty = "Status";
		/// <summary>
		/// StringClob allows status text longer than an ordinary string column.
		/// </summary>
		[Property(ColumnType="StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual String Status
		{ 
			get {
				return _status;
			}
			set {
				if (_status != value)
				{
					_status = value;
					NotifyPropertyChanged(StatusProperty);
				}
			}
		 }
		
		/// <summary>
		/// Empty until NHibernate swaps in its id-bag collection on load. Each join row gets its
		/// own Guid id, and list edits do not bump the owner's version.
		/// </summary>
		private IObservableList<IAssignedAuditEventType> _eventTypes = new ObservableList<IAssignedAuditEventType>();
		public const String EventTypesProperty = "EventTypes";
		[HasAndBelongsToMany(
			typeof(AssignedAuditEventType),
			Access = PropertyAccess.FieldCamelcaseUnderscore,
			Table = "AssignedAuditEventTypeLoggingFilter",
			ColumnKey = "LoggingFilterId",
			ColumnRef = "AssignedAuditEventTypeId",
			RelationType = RelationType.IdBag,
			Lazy = true,
			OptimisticLock = false,
			CollectionType = typeof(ObservableIdentifierBagType<IAssignedAuditEventType>)
		)]
		[CollectionID(
			CollectionIDType.GuidComb,
			"Id",
			"Guid"
		)]
		public virtual IObservableList<IAssignedAuditEventType> EventTypes
		{ 
			get {
				return _eventTypes;
			}
		}
		
		/// <summary>
		/// Same id-bag mapping as EventTypes. Adding a user here does not touch any collection on
		/// the user side.
		/// </summary>
		private IObservableList<IUser> _users = new ObservableList<IUser>();
		public const String UsersProperty = "Users";
		[HasAndBelongsToMany(
			typeof(User),
			Access = PropertyAccess.FieldCamelcaseUnderscore,
			Table = "UserToLoggingFilter",
			ColumnKey = "LoggingFilterId",
			ColumnRef = "UserId",
			RelationType = RelationType.IdBag,
			Lazy = true,
			OptimisticLock = false,
			CollectionType = typeof(ObservableIdentifierBagType<IUser>)
		)]
		[CollectionID(
			CollectionIDType.GuidComb,
			"Id",
			"Guid"
		)]
		public virtual IObservableList<IUser> Users
		{ 
			get {
				return _users;
			}
		}
		
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Shares Equals' helper so == and Equals give the same answer for base-typed operands.
		/// </summary>
		public static bool operator ==(LoggingFilterBase a, LoggingFilterBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(LoggingFilterBase a, LoggingFilterBase b)
		{
			return !(a == b);
		}
	}
}
