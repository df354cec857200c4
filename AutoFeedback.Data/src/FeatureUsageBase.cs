/*
 * Adds a feature name to the feedback record for usage tracking. The record is stored as a joined
 * subclass of Feedback.
 */
namespace AutoFeedback.Data
{
  using System;
  using Castle.ActiveRecord;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public abstract class FeatureUsageBase : Feedback, IFeatureUsage
  {
    public const string NameProperty = "Name";
    
    private string _name;
    
    public FeatureUsageBase()
    {
      SelviTia.Support.PartialClassInitializer.Initialize(typeof(FeatureUsageBase), this);
    }
    /// <summary>
    /// Overridden only to carry JoinedKey, so this table shares the Feedback row's key. Get and set
    /// pass through to the base.
    /// </summary>
    [Castle.ActiveRecord.JoinedKeyAttribute()]
    public override System.Guid Id
    {
      get
      {
        return base.Id;
      }
      set
      {
        base.Id = value;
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
        // A name equal to the current one raises no change notice.
        if ((_name != value))
        {
          _name = value;
          NotifyPropertyChanged(NameProperty);
        }
      }
    }
  }
}
