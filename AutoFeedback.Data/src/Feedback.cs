/*
 * Base record for every kind of feedback, linked to one application and owning a list of
 * occurrences. Feedback is the concrete root of a joined inheritance tree. Error and FeatureUsage
 * are stored in their own tables, keyed by the Feedback Id. The AppInfo setter and the occurrence
 * collection events keep both sides of each parent link in step.
 */
namespace AutoFeedback.Data
{
  using System;
  using Castle.ActiveRecord;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  [JoinedBase()]
  [ActiveRecord(Lazy=true)]
  public class Feedback : FeedbackBase
  {
  }
  
  public abstract class FeedbackBase : ModellerRecordBase<Feedback>, IFeedback
  {
    public const string IdProperty = "Id";
    
    public const string OccurrencesProperty = "Occurrences";
    
    public const string AppInfoProperty = "AppInfo";
    
    private System.Guid _id;
    
    private AutomaticObservableCollection<IOccurrence> _occurrences;
    
    private IAppInfo _appInfo;
    
    public FeedbackBase()
    {
      // The occurrence wrapper and its handlers stay in place whenever NHibernate replaces the
      // inner list through OccurrencesInternal.
      _occurrences = new AutomaticObservableCollection<IOccurrence>(new ObservableList<IOccurrence>());
      _occurrences.ItemAdded += new System.Action<IOccurrence>(this.OccurrencesItemAdded);
      _occurrences.ItemRemoved += new System.Action<IOccurrence>(this.OccurrencesItemRemoved);
      SelviTia.Support.PartialClassInitializer.Initialize(typeof(FeedbackBase), this);
    }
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
    private SelviTia.Support.Wpf.IObservableList<IOccurrence> OccurrencesInternal
    {
      get
      {
        return _occurrences.List;
      }
      set
      {
        _occurrences.List = value;
      }
    }
    /// <summary>
    /// The SaveUpdate cascade saves new or changed occurrences in this list when the feedback is
    /// saved. Inverse leaves the FeedbackId column to each Occurrence's Feedback property.
    /// </summary>
    [Castle.ActiveRecord.HasManyAttribute(typeof(Occurrence), Inverse=true, Lazy=true, ColumnKey="FeedbackId", CollectionType=typeof(SelviTia.Support.Wpf.ObservableBagType<IOccurrence>), RelationType=Castle.ActiveRecord.RelationType.Bag, CustomAccess="AutoFeedback.Data.AutoFeedbackModelInternalPropertyAccessor, AutoFeedback.Data", Cascade=Castle.ActiveRecord.ManyRelationCascadeEnum.SaveUpdate)]
    public virtual SelviTia.Support.Wpf.IObservableList<IOccurrence> Occurrences
    {
      get
      {
        return _occurrences;
      }
    }
    /// <summary>
    /// Cascade SaveUpdate: saving a feedback carries through to its AppInfo as well.
    /// </summary>
    [Castle.ActiveRecord.BelongsToAttribute("AppInfoId", Type=typeof(AppInfo), Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, Cascade=Castle.ActiveRecord.CascadeEnum.SaveUpdate)]
    public virtual IAppInfo AppInfo
    {
      get
      {
        return _appInfo;
      }
      set
      {
        // Both operands are interface-typed, so this is a reference comparison and not the
        // overloaded entity equality.
        if ((_appInfo != value))
        {
          IAppInfo previous = _appInfo;
          // The field is set before the collections are touched. When the Add below fires
          // ItemAdded, the handler sets AppInfo back to the same value, and the check above then
          // ends the round trip. For example, going from null to A stores A and adds this to
          // A.Feedbacks, and the handler's set finds A already stored.
          _appInfo = value;
          // begin delete block
          if ((previous != null))
          {
            if (previous.Feedbacks.Contains(((Feedback)(this))))
            {
              previous.Feedbacks.Remove(((Feedback)(this)));
            }
          }
          // end delete block
          // begin insert block
          if ((value != null))
          {
            // Prevents this feedback from appearing twice in the list.
            if ((value.Feedbacks.Contains(((Feedback)(this))) == false))
            {
              value.Feedbacks.Add(((Feedback)(this)));
            }
          }
          // end insert block
          NotifyPropertyChanged(AppInfoProperty);
        }
      }
    }
    private void OccurrencesItemAdded(IOccurrence item)
    {
      // Adding an occurrence here makes it point at this feedback, and removing it clears that
      // link.
      item.Feedback = ((Feedback)(this));
    }
    private void OccurrencesItemRemoved(IOccurrence item)
    {
      item.Feedback = null;
    }
    public override bool Equals(object obj)
    {
      return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
    }
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    public static bool operator ==(AutoFeedback.Data.FeedbackBase a, AutoFeedback.Data.FeedbackBase b)
    {
      return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
    }
    public static bool operator !=(AutoFeedback.Data.FeedbackBase a, AutoFeedback.Data.FeedbackBase b)
    {
      return (a == b) == false;
    }
  }
}
