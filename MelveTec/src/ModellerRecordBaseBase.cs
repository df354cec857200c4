/*
 * Supplies the persisted identity and bookkeeping columns that modeller entities share. These are
 * a Guid primary key generated with the GuidComb strategy, created and modified timestamps stored
 * through a UTC DateTimeOffset user type, and an integer version column for ActiveRecord
 * optimistic locking. Each setter stores the value and calls NotifyPropertyChanged only when the
 * value differs, so assigning an equal value raises nothing. The constructor runs
 * PartialClassInitializer for this type.
 */
using System;

namespace MelveTec
{
    /// <summary>
    /// Base class for all modeller entities.
    /// </summary>
    public abstract class ModellerRecordBaseBase : UnmappedModellerRecordBase, IModellerRecordBase
    {
        
#pragma warning disable 1591 // Missing comments
        private System.Guid _id;
        private System.Nullable<System.DateTimeOffset> _recordCreatedAt;
        private System.Nullable<System.DateTimeOffset> _recordModifiedAt;
        private int _recordVersion;
#pragma warning restore 1591 // Missing comments

        public ModellerRecordBaseBase()
        {
            // This runs for derived types too, because their constructors call this one first.
            SelviTia.Support.PartialClassInitializer<ModellerRecordBaseBase>.Initialize(this);
        }

        /// <summary>
        /// Gets and sets Id.
        /// </summary>
        [Castle.ActiveRecord.PrimaryKey(Castle.ActiveRecord.PrimaryKeyType.GuidComb, ColumnType="Guid")]
        public virtual System.Guid Id
        {
            get
            {
                return this._id;
            }

            set
            {
                if((this._id != value))
                {
                    this._id = value;
                    this.NotifyPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Gets and sets RecordCreatedAt.
        /// </summary>
        [Castle.ActiveRecord.Property(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock=false)]
        public virtual System.Nullable<System.DateTimeOffset> RecordCreatedAt
        {
            // With OptimisticLock=false, a change to this timestamp alone does not increment
            // RecordVersion.
            get
            {
                return this._recordCreatedAt;
            }

            set
            {
                // The lifted != operator on nullables treats null as equal to null, so assigning
                // null over null raises no notification.
                if((this._recordCreatedAt != value))
                {
                    this._recordCreatedAt = value;
                    this.NotifyPropertyChanged("RecordCreatedAt");
                }
            }
        }

        /// <summary>
        /// Gets and sets RecordModifiedAt.
        /// </summary>
        [Castle.ActiveRecord.Property(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock=false)]
        public virtual System.Nullable<System.DateTimeOffset> RecordModifiedAt
        {
            get
            {
                return this._recordModifiedAt;
            }

            set
            {
                if((this._recordModifiedAt != value))
                {
                    this._recordModifiedAt = value;
                    this.NotifyPropertyChanged("RecordModifiedAt");
                }
            }
        }

        /// <summary>
        /// Gets and sets RecordVersion.
        /// </summary>
        [Castle.ActiveRecord.Version(Type="Int32")]
        public virtual int RecordVersion
        {
            get
            {
                return this._recordVersion;
            }

            set
            {
                // Notifications are raised when the version changes, including when a new value is
                // written to the version column.
                if((this._recordVersion != value))
                {
                    this._recordVersion = value;
                    this.NotifyPropertyChanged("RecordVersion");
                }
            }
        }
    }
}
