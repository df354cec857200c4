/*
 * Common mapped state for ActiveRecord entities: a comb Guid primary key, a flag-based record
 * state, an Int32 version for optimistic concurrency, and nullable creation and modification times
 * stored through a UTC DateTimeOffset user type. Each setter writes its field and calls
 * NotifyPropertyChanged only when the value actually changes, so repeated assignments of the same
 * value raise no event. The constructor runs PartialClassInitializer for this type before any
 * property is set.
 */
using SelviTia.Support;
using System;
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Criterion;
using Pleasant.Security;
using System.ComponentModel;
using Pleasant.Watchers;
using MelveTec;

namespace Pleasant.Users
{
    public abstract class ModellerRecordBaseBase : UnmappedModellerRecordBase, IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
{
    /// <summary>
    /// Names passed to NotifyPropertyChanged; they must match the property names for listeners to
    /// react.
    /// </summary>
    public const string IdProperty = "Id"; 
    public const string RecordStateProperty = "RecordState"; 
    public const string RecordVersionProperty = "RecordVersion"; 
    
    private Guid _id;
    private RecordState _recordState;
    private int _recordVersion; 
    
    public ModellerRecordBaseBase() 
    {
        PartialClassInitializer.Initialize(typeof(ModellerRecordBaseBase), this); 
    }
    
    /// <summary>
    /// A unique identifier for this record.
    /// </summary>
    [PrimaryKey(PrimaryKeyType.GuidComb, ColumnType = "Guid")] 
    public virtual Guid Id 
    {
        get
        {
            return this._id;
        }
        set
        {
            // Equal Guids are skipped, so reassigning the same id sends no notification.
            if (this._id != value)
            {
                this._id = value;
                NotifyPropertyChanged(IdProperty);
            }
        }
    }
    
    /// <summary>
    /// The state of this record, such as whether it is hidden.
    /// </summary>
    [Property(NotNull = true, Default = "0")] 
    public virtual RecordState RecordState 
    {
        get
        {
            return this._recordState;
        }
        set
        {
            if (this._recordState != value)
            {
                this._recordState = value;
                NotifyPropertyChanged(RecordStateProperty);
            }
        }
    }
    
    /// <summary>
    /// A number that changes each time the record is edited, for concurrency checks.
    /// </summary>
    [Version(Type = "Int32")] 
    public virtual int RecordVersion 
    {
        get
        {
            return this._recordVersion;
        }
        set
        {
            if (this._recordVersion != value)
            {
                this._recordVersion = value;
                NotifyPropertyChanged(RecordVersionProperty);
            }
        }
    } 

    /// <summary>
    /// Mapped with OptimisticLock = false, so changing only these times does not require a
    /// RecordVersion increment.
    /// </summary>
    private DateTimeOffset? _recordCreatedAt;
    private DateTimeOffset? _recordModifiedAt;

    /// <summary>
    /// Times of the first and the last save, which MelveTec sets on every record it tracks.
    /// </summary>
    [Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock = false)]
    public virtual DateTimeOffset? RecordCreatedAt
    {
        get { return this._recordCreatedAt; }
        // Lifted nullable comparison: going from null to a value, or from a value to null, counts
        // as a change.
        set { if (this._recordCreatedAt != value) { this._recordCreatedAt = value; NotifyPropertyChanged("RecordCreatedAt"); } }
    }

    [Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", OptimisticLock = false)]
    public virtual DateTimeOffset? RecordModifiedAt
    {
        get { return this._recordModifiedAt; }
        set { if (this._recordModifiedAt != value) { this._recordModifiedAt = value; NotifyPropertyChanged("RecordModifiedAt"); } }
    }

    public virtual void Hide()
    {
        // Bitwise OR sets Hidden and keeps any other flags; a second call yields the same value,
        // so the setter raises no event.
        RecordState |= RecordState.Hidden;
    }
}
}
