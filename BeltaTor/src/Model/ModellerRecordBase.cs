/*
 * Gives ActiveRecord entities a shared persistent base: a GUID key, UTC creation and modification
 * timestamps, and a version counter. Each setter raises a change notification only when the value
 * differs. ModellerRecordBase adds nothing and is the concrete class to inherit.
 */
using System;
using Castle.ActiveRecord;
using SelviTia.Support;
using MelveTec;
using Pleasant.Watchers;

namespace BeltaTor.Model {
	public abstract class ModellerRecordBaseBase : UnmappedModellerRecordBase, IModellerRecordBase
	{
		public ModellerRecordBaseBase()
		{
			PartialClassInitializer<ModellerRecordBaseBase>.Initialize(this);
		}

		private System.Guid _id;
		/// <summary>
		/// GuidComb generates time-ordered GUIDs, which fragment indexes less than random ones.
		/// </summary>
		[PrimaryKey(PrimaryKeyType.GuidComb, ColumnType = "Guid")]
		public virtual System.Guid Id
		{
			get { return _id; }
			set
			{
				if (_id != value)
				{
					_id = value;
					NotifyPropertyChanged("Id");
				}
			}
		}

		private DateTimeOffset? _recordCreatedAt;
		/// <summary>
		/// OptimisticLock = false keeps edits to this timestamp from incrementing RecordVersion.
		/// </summary>
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support",
			OptimisticLock = false)]
		public virtual DateTimeOffset? RecordCreatedAt
		{
			get { return _recordCreatedAt; }
			set
			{
				if (_recordCreatedAt != value)
				{
					_recordCreatedAt = value;
					NotifyPropertyChanged("RecordCreatedAt");
				}
			}
		}

		private DateTimeOffset? _recordModifiedAt;
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support",
			OptimisticLock = false)]
		public virtual DateTimeOffset? RecordModifiedAt
		{
			get { return _recordModifiedAt; }
			set
			{
				if (_recordModifiedAt != value)
				{
					_recordModifiedAt = value;
					NotifyPropertyChanged("RecordModifiedAt");
				}
			}
		}

		private int _recordVersion;
		/// <summary>
		/// NHibernate increments this on update and compares it to detect concurrent writes.
		/// </summary>
		[Version(Type = "Int32")]
		public virtual int RecordVersion
		{
			get { return _recordVersion; }
			set
			{
				if (_recordVersion != value)
				{
					_recordVersion = value;
					NotifyPropertyChanged("RecordVersion");
				}
			}
		}
		}
	public class ModellerRecordBase : ModellerRecordBaseBase
	{
		
	}
}
