/*
 * Persisted application record with a name, a version and the feedback that belongs to it. The
 * feedback collection is an observable wrapper. Its add and remove events set or clear each item's
 * AppInfo, so the link stays in step from either end. NHibernate fills the inner list through the
 * private FeedbacksInternal property, while other code uses the wrapper that Feedbacks returns.
 */
namespace AutoFeedback.Data
{
  using System;
  using Castle.ActiveRecord;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public abstract class AppInfoBase : ModellerRecordBase<AppInfo>, IAppInfo
  {
    public const string IdProperty = "Id";
    
    public const string NameProperty = "Name";
    
    public const string VersionProperty = "Version";
    
    public const string FeedbacksProperty = "Feedbacks";
    
    private System.Guid _id;
    
    private string _name;
    
    private string _version;
    
    private AutomaticObservableCollection<IFeedback> _feedbacks;
    
    public AppInfoBase()
    {
      // The wrapper and its handlers are created here. They persist when NHibernate later swaps
      // the inner list through FeedbacksInternal, because that setter replaces only the wrapper's
      // List.
      _feedbacks = new AutomaticObservableCollection<IFeedback>(new ObservableList<IFeedback>());
      _feedbacks.ItemAdded += new System.Action<IFeedback>(this.FeedbacksItemAdded);
      _feedbacks.ItemRemoved += new System.Action<IFeedback>(this.FeedbacksItemRemoved);
      SelviTia.Support.PartialClassInitializer.Initialize(typeof(AppInfoBase), this);
    }
    /// <summary>
    /// GuidComb has NHibernate generate the key when the record is first saved.
    /// </summary>
    [Castle.ActiveRecord.PrimaryKeyAttribute(ColumnType="Guid", Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, Generator=Castle.ActiveRecord.PrimaryKeyType.GuidComb)]
    public virtual System.Guid Id
    {
      get
      {
        return _id;
      }
      set
      {
        if ((_id != value))
        {
          _id = value;
          NotifyPropertyChanged(IdProperty);
        }
      }
    }
    [Castle.ActiveRecord.PropertyAttribute(Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, ColumnType="String")]
    public virtual string Name
    {
      get
      {
        return _name;
      }
      set
      {
        if ((_name != value))
        {
          _name = value;
          NotifyPropertyChanged(NameProperty);
        }
      }
    }
    [Castle.ActiveRecord.PropertyAttribute(Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, ColumnType="String")]
    public virtual string Version
    {
      get
      {
        return _version;
      }
      set
      {
        if ((_version != value))
        {
          _version = value;
          NotifyPropertyChanged(VersionProperty);
        }
      }
    }
    /// <summary>
    /// This property is reached only by name. The custom accessor maps the mapped property
    /// Feedbacks to FeedbacksInternal, so NHibernate reads and replaces the inner list here and not
    /// the wrapper.
    /// </summary>
    private SelviTia.Support.Wpf.IObservableList<IFeedback> FeedbacksInternal
    {
      get
      {
        return _feedbacks.List;
      }
      set
      {
        _feedbacks.List = value;
      }
    }
    /// <summary>
    /// Inverse means the AppInfoId column is written from each Feedback's AppInfo property, not
    /// from this collection. Adding an item here persists the link only because ItemAdded also sets
    /// item.AppInfo.
    /// </summary>
    [Castle.ActiveRecord.HasManyAttribute(typeof(Feedback), Inverse=true, Lazy=true, ColumnKey="AppInfoId", CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<IFeedback>), RelationType=Castle.ActiveRecord.RelationType.Bag, CustomAccess="AutoFeedback.Data.AutoFeedbackModelInternalPropertyAccessor, AutoFeedback.Data")]
    public virtual SelviTia.Support.Wpf.IObservableList<IFeedback> Feedbacks
    {
      get
      {
        return _feedbacks;
      }
    }
    private void FeedbacksItemAdded(IFeedback item)
    {
      // Setting the item's AppInfo runs its setter. The setter skips re-adding when the item
      // already points at this record or is already in the list.
      item.AppInfo = ((AppInfo)(this));
    }
    private void FeedbacksItemRemoved(IFeedback item)
    {
      item.AppInfo = null;
    }
    public override bool Equals(object obj)
    {
      return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
    }
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    public static bool operator ==(AutoFeedback.Data.AppInfoBase a, AutoFeedback.Data.AppInfoBase b)
    {
      return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
    }
    public static bool operator !=(AutoFeedback.Data.AppInfoBase a, AutoFeedback.Data.AppInfoBase b)
    {
      return (a == b) == false;
    }
  }
}
