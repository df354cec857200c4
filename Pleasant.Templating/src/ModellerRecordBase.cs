/*
 * Defines the persisted base record for Castle ActiveRecord, with a Guid key, created and modified
 * timestamps and an integer version column. Each is a virtual property over a private field that
 * calls NotifyPropertyChanged with its own name only when the assigned value differs from the
 * stored one. ModellerRecordBase adds nothing of its own. Template and TemplateContent are mapped
 * as lazy ActiveRecord classes over their own base types.
 */
using Castle.ActiveRecord;
using NHibernate.Properties;
using MelveTec;
using SelviTia.Support;
using Pleasant.Watchers;
using System;
using System.Runtime.CompilerServices;
namespace Pleasant.Templating {
    public abstract class ModellerRecordBaseBase : UnmappedModellerRecordBase, IModellerRecordBase {
        private System.Guid _id;
        private System.Nullable<System.DateTimeOffset> _recordCreatedAt;
        private System.Nullable<System.DateTimeOffset> _recordModifiedAt;
        private int _recordVersion;
        /// <summary>
        /// The initializer is closed over ModellerRecordBaseBase, not over the runtime subclass
        /// type.
        /// </summary>
        public ModellerRecordBaseBase() {
            SelviTia.Support.PartialClassInitializer<Pleasant.Templating.ModellerRecordBaseBase>.Initialize(this);
        }
        /// <summary>
        /// GuidComb makes NHibernate generate the key itself when the record is saved, so Id can
        /// start as Guid.Empty.
        /// </summary>
        [Castle.ActiveRecord.PrimaryKeyAttribute(Castle.ActiveRecord.PrimaryKeyType.GuidComb, ColumnType="Guid")]
        public virtual System.Guid Id {
            get {
                return this._id;
            }
            set {
                // The comparison means that re-assigning the current value raises no notification,
                // and so does not mark the record as changed.
                if ((this._id != value)) {
                    this._id = value;
                    this.NotifyPropertyChanged("Id");
                }
            }
        }
        /// <summary>
        /// With OptimisticLock=false, a change to this timestamp alone does not require a version
        /// increment.
        /// </summary>
        [Castle.ActiveRecord.PropertyAttribute(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock=false)]
        public virtual System.Nullable<System.DateTimeOffset> RecordCreatedAt {
            get {
                return this._recordCreatedAt;
            }
            set {
                if ((this._recordCreatedAt != value)) {
                    this._recordCreatedAt = value;
                    this.NotifyPropertyChanged("RecordCreatedAt");
                }
            }
        }
        [Castle.ActiveRecord.PropertyAttribute(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock=false)]
        public virtual System.Nullable<System.DateTimeOffset> RecordModifiedAt {
            get {
                return this._recordModifiedAt;
            }
            set {
                if ((this._recordModifiedAt != value)) {
                    this._recordModifiedAt = value;
                    this.NotifyPropertyChanged("RecordModifiedAt");
                }
            }
        }
        /// <summary>
        /// NHibernate increments RecordVersion on each update and checks the old value, so a stale
        /// copy fails to save.
        /// </summary>
        [Castle.ActiveRecord.VersionAttribute(Type="Int32")]
        public virtual int RecordVersion {
            get {
                return this._recordVersion;
            }
            set {
                if ((this._recordVersion != value)) {
                    this._recordVersion = value;
                    this.NotifyPropertyChanged("RecordVersion");
                }
            }
        }
    }
    public class ModellerRecordBase : ModellerRecordBaseBase {
        public ModellerRecordBase() {
        }
    }
    /// <summary>
    /// Lazy mapping lets NHibernate hand out proxies, which is why the mapped members above are
    /// virtual.
    /// </summary>
    [Castle.ActiveRecord.ActiveRecord(Lazy=true)]
    public class Template : TemplateBase {
        public Template() {
        }
    }
    [Castle.ActiveRecord.ActiveRecord(Lazy=true)]
    public class TemplateContent : TemplateContentBase {
        public TemplateContent() {
        }
    }
}
