/*
 * Defines an abstract base for persisted records with a GUID key, nullable created and modified
 * timestamps, and an integer version column. Each setter raises a property-change notification
 * only when the new value differs, so assigning the same value raises nothing. The constructor
 * passes each new instance to PartialClassInitializer. ModellerRecordBase derives from it and adds
 * no members.
 */
using Castle.ActiveRecord;
using SelviTia.Support;
using System;
using MelveTec;

namespace Pleasant.VirtualFileSystem
{
	public abstract class ModellerRecordBaseBase : UnmappedModellerRecordBase, IModellerRecordBase
	{
		public ModellerRecordBaseBase()
		{
			PartialClassInitializer<ModellerRecordBaseBase>.Initialize(this);
		}

		[PrimaryKey(PrimaryKeyType.GuidComb, ColumnType = "Guid")]
		public virtual global::System.Guid Id { get { return this._id; } set { if (this._id != value) { this._id = value; this.NotifyPropertyChanged("Id"); } } }
		/// <summary>
		/// With OptimisticLock off, changing this timestamp does not by itself increment
		/// RecordVersion.
		/// </summary>
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock = false)]
		public virtual global::System.DateTimeOffset? RecordCreatedAt { get { return this._recordCreatedAt; } set { if (this._recordCreatedAt != value) { this._recordCreatedAt = value; this.NotifyPropertyChanged("RecordCreatedAt"); } } }
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock = false)]
		public virtual global::System.DateTimeOffset? RecordModifiedAt { get { return this._recordModifiedAt; } set { if (this._recordModifiedAt != value) { this._recordModifiedAt = value; this.NotifyPropertyChanged("RecordModifiedAt"); } } }
		/// <summary>
		/// Serves as the optimistic-concurrency version, which NHibernate increments on update and
		/// checks to reject stale writes.
		/// </summary>
		[Version(Type = "Int32")]
		public virtual int RecordVersion { get { return this._recordVersion; } set { if (this._recordVersion != value) { this._recordVersion = value; this.NotifyPropertyChanged("RecordVersion"); } } }

		private global::System.Guid _id;
		private global::System.DateTimeOffset? _recordCreatedAt;
		private global::System.DateTimeOffset? _recordModifiedAt;
		private int _recordVersion;
	}
}

namespace Pleasant.VirtualFileSystem
{
	public class ModellerRecordBase : ModellerRecordBaseBase
	{
	}
}
