/*
 * Scheduled trigger record on top of TriggerInstance with ActiveRecord joined-table persistence.
 * The abstract base adds a required cron expression with change notification and reports the
 * scheduled kind with no data type; the empty concrete class is the mapped entity.
 */
using SelviTia.Support;
using System;
using MelveTec;
using Pleasant.Watchers;
using Castle.ActiveRecord;

namespace Pleasant.Processing
{
  public abstract class ScheduledTriggerBase : TriggerInstance, IScheduledTrigger
  {
    private string _cronExpression;

    #region Constructors
    public ScheduledTriggerBase()
    {
      PartialClassInitializer<ScheduledTriggerBase>.Initialize(this);
    }
    #endregion

    #region Primitive Properties

    /// <summary>
    /// JoinedKey marks Id as the key that joins this subclass's table to the parent trigger row.
    /// </summary>
    [JoinedKey]
    public override Guid Id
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

    /// <summary>
    /// Stored through the _cronExpression field (camelCase with a leading underscore) and mapped as
    /// not null.
    /// </summary>
    [Property( ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull=true)]
    public virtual string CronExpression
    {
      get { return _cronExpression; }
      set
      {
        // Only a real change raises PropertyChanged, so assigning the same string fires no event.
        if(_cronExpression != value)
        {
          _cronExpression = value;
          this.NotifyPropertyChanged( "CronExpression" );
        }
      }
    }

    #endregion

    public override Type TriggerDataType
    {
      get { return null; }
    }

    public override TriggerFormat Format
    {
      get { return TriggerFormat.Scheduled; }
    }

    public override Type TriggerInstanceType
    {
      get { return typeof( IScheduledTrigger ); }
    }
  }

  [ActiveRecord( Lazy = true )]
  public class ScheduledTrigger : ScheduledTriggerBase
  {
  }
}
