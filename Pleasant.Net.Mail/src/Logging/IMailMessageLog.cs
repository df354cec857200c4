/*
 * Record of a mail message: body, addressing and subject as text, serialized message bytes, and an
 * observable list of its attachment records.
 */
using MelveTec;
using Castle.ActiveRecord;
namespace Pleasant.Net.Mail.Logging
{
  public interface IMailMessageLog : IModellerRecordBase
  {
    #region Primitive Properties
    string Body {get; set;}
    string From {get; set;}
    string Recipient {get; set;}
    string ReplyTo {get; set;}
    byte[] SerializedMessage {get; set;}
    string Subject {get; set;}
    #endregion

    #region Relationship Properties
    SelviTia.Support.Wpf.IObservableList<IAttachmentLog> AttachmentLogs{ get; }
    #endregion
  }
}
