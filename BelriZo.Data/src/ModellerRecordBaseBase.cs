/*
 * Abstract base for mapped records, with a GuidComb primary key, RecordState flags, created and
 * modified timestamps and an integer version column. Each setter raises PropertyChanged only when
 * the value really changes. ModellerRecordBase is its empty concrete form.
 */
using System;
using System.ComponentModel;
using MelveTec;
using Castle.ActiveRecord;
using Pleasant.Watchers;
using SelviTia.Support;

namespace BelriZo.Data
{
	public abstract class ModellerRecordBaseBase : UnmappedModellerRecordBase, IModellerRecordBase, Pleasant.Users.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
	{
		public ModellerRecordBaseBase()
		{
			// initializes partial definitions for this and/or derived types
			PartialClassInitializer.Initialize(typeof(ModellerRecordBaseBase), this);
		}

		public const string IdProperty = "Id";
		private Guid _id;

		/// <summary>
		/// The key is generated with the GuidComb strategy on save; until then Id keeps its
		/// default, Guid.Empty.
		/// </summary>
		[PrimaryKey(PrimaryKeyType.GuidComb, ColumnType="Guid")]
		public virtual Guid Id
		{
			get { return _id; }
			set
			{
				// Because equal values are skipped, assigning the same Id again raises no
				// PropertyChanged event.
				if (_id != value)
				{
					_id = value;
					NotifyPropertyChanged(IdProperty);
				}
			}
		}

		public const string RecordStateProperty = "RecordState";
		private RecordState _recordState = 0;

		/// <summary>
		/// The column is not null with default 0, matching the field's initial value, so new
		/// records start with no flags set.
		/// </summary>
		[Property(NotNull=true, Default="0")]
		public virtual RecordState RecordState
		{
			get { return _recordState; }
			set
			{
				if (_recordState != value)
				{
					_recordState = value;
					NotifyPropertyChanged(RecordStateProperty);
				}
			}
		}

		private DateTimeOffset? _recordCreatedAt;
		private DateTimeOffset? _recordModifiedAt;

		/// <summary>
		/// Times of the first and the last save, which MelveTec sets on every record it tracks.
		/// </summary>
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock = false)]
		public virtual DateTimeOffset? RecordCreatedAt
		{
			get { return _recordCreatedAt; }
			set { if (_recordCreatedAt != value) { _recordCreatedAt = value; NotifyPropertyChanged("RecordCreatedAt"); } }
		}

		/// <summary>
		/// OptimisticLock = false means changes to these timestamps do not on their own count
		/// toward RecordVersion.
		/// </summary>
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock = false)]
		public virtual DateTimeOffset? RecordModifiedAt
		{
			get { return _recordModifiedAt; }
			set { if (_recordModifiedAt != value) { _recordModifiedAt = value; NotifyPropertyChanged("RecordModifiedAt"); } }
		}

		public const string RecordVersionProperty = "RecordVersion";
		private int _recordVersion = 0;

		/// <summary>
		/// As the version column, the ORM increments it on each update and uses it to detect
		/// conflicting writes.
		/// </summary>
		[Version(Type="Int32")]
		public virtual int RecordVersion
		{
			get { return _recordVersion; }
			set
			{
				if (_recordVersion != value)
				{
					_recordVersion = value;
					NotifyPropertyChanged(RecordVersionProperty);
				}
			}
		}

		public virtual void Hide()
		{
			// ORs in Hidden and keeps the other bits; a second call leaves the value unchanged, so
			// it raises no second notification.
			RecordState = RecordState | RecordState.Hidden;
		}
	}

	public class ModellerRecordBase : ModellerRecordBaseBase
	{
	}
}
