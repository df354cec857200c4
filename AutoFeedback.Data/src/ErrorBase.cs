/*
 * Adds a message to the feedback record for errors. The record is stored as a joined subclass of
 * Feedback.
 */
namespace AutoFeedback.Data
{
  using System;
  using Castle.ActiveRecord;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public abstract class ErrorBase : Feedback, IError
  {
    public const string MessageProperty = "Message";
    
    private string _message;
    
    public ErrorBase()
    {
      SelviTia.Support.PartialClassInitializer.Initialize(typeof(ErrorBase), this);
    }
    /// <summary>
    /// Id is overridden only to carry JoinedKey, which gives this table the same key as the
    /// Feedback row. Reads and writes pass straight to the base.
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
    [Castle.ActiveRecord.PropertyAttribute(Access=Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, ColumnType="StringClob")]
    public virtual string Message
    {
      get
      {
        return _message;
      }
      set
      {
        // Setting the same text again raises no change notice.
        if ((_message != value))
        {
          _message = value;
          NotifyPropertyChanged(MessageProperty);
        }
      }
    }
  }
}
