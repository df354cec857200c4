/*
 * Records one received instance of a feedback item, with an optional arrival time and an optional
 * user id. Its Feedback setter and the parent's Occurrences events update each other, just as
 * Feedback and AppInfo do. This link has no save cascade of its own.
 */
namespace AutoFeedback.Data
{
  using System;
  using Castle.ActiveRecord;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public abstract class OccurrenceBase : ModellerRecordBase<Occurrence>, MelveTec.IModellerRecordBase, IOccurrence
  {
    public const string IdProperty = "Id";
    
    public const string DateReceivedProperty = "DateReceived";
    
    public const string UserGuidProperty = "UserGuid";
    
    public const string FeedbackProperty = "Feedback";
    
    private System.Guid _id;
    
    private Nullable<System.DateTime> _dateReceived;
    
    private Nullable<System.Guid> _userGuid;
    
    private IFeedback _feedback;
    
    public OccurrenceBase()
    {
      SelviTia.Support.PartialClassInitializer.Initialize(typeof(OccurrenceBase), this);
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
    /// <summary>
    /// Lifted comparison in the setter below: null to null counts as no change, and null to a value
    /// counts as a change.
    /// </summary>
    [Castle.ActiveRecord.PropertyAttribute(Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, ColumnType="DateTime")]
    public virtual Nullable<System.DateTime> DateReceived
    {
      get
      {
        return _dateReceived;
      }
      set
      {
        if ((_dateReceived != value))
        {
          _dateReceived = value;
          NotifyPropertyChanged(DateReceivedProperty);
        }
      }
    }
    [Castle.ActiveRecord.PropertyAttribute(Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, ColumnType="Guid")]
    public virtual Nullable<System.Guid> UserGuid
    {
      get
      {
        return _userGuid;
      }
      set
      {
        if ((_userGuid != value))
        {
          _userGuid = value;
          NotifyPropertyChanged(UserGuidProperty);
        }
      }
    }
    /// <summary>
    /// Unlike Feedback.AppInfo, this BelongsTo has no cascade. New occurrences are saved through
    /// the SaveUpdate cascade on the feedback's Occurrences list.
    /// </summary>
    [Castle.ActiveRecord.BelongsToAttribute("FeedbackId", Type=typeof(Feedback), Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore)]
    public virtual IFeedback Feedback
    {
      get
      {
        return _feedback;
      }
      set
      {
        // Operators on interface types do not pick up FeedbackBase's overload, so this compares
        // references.
        if ((_feedback != value))
        {
          IFeedback previous = _feedback;
          // Storing the new value first lets the re-entrant set from OccurrencesItemAdded return
          // at once. For example, with no feedback, setting F stores F and adds this to
          // F.Occurrences. The handler then sets Feedback to F again and finds nothing to do.
          _feedback = value;
          // begin delete block
          if ((previous != null))
          {
            if (previous.Occurrences.Contains(((Occurrence)(this))))
            {
              previous.Occurrences.Remove(((Occurrence)(this)));
            }
          }
          // end delete block
          // begin insert block
          if ((value != null))
          {
            // Guards against a duplicate entry when the list already holds this occurrence.
            if ((value.Occurrences.Contains(((Occurrence)(this))) == false))
            {
              value.Occurrences.Add(((Occurrence)(this)));
            }
          }
          // end insert block
          NotifyPropertyChanged(FeedbackProperty);
        }
      }
    }
    /// <summary>
    /// Equals and the == operator both call EntityReferenceEquals, and != negates ==, so all three
    /// agree.
    /// </summary>
    public override bool Equals(object obj)
    {
      return SelviTia.Support.EntityHelper.EntityReferenceEquals(this, obj);
    }
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    public static bool operator ==(AutoFeedback.Data.OccurrenceBase a, AutoFeedback.Data.OccurrenceBase b)
    {
      return SelviTia.Support.EntityHelper.EntityReferenceEquals(a, b);
    }
    public static bool operator !=(AutoFeedback.Data.OccurrenceBase a, AutoFeedback.Data.OccurrenceBase b)
    {
      return (a == b) == false;
    }
  }
}
