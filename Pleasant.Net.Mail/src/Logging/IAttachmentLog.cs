/*
 * Record contract linking a named entry to its parent IMailMessageLog, settable directly or
 * through SetMessage with SetOptions.
 */
using MelveTec;
using Castle.ActiveRecord;

namespace Pleasant.Net.Mail.Logging
{
  public interface IAttachmentLog : IModellerRecordBase
  {
    // Non-primitive properties

    IMailMessageLog Message { get; set; }
  void SetMessage( IMailMessageLog value, SelviTia.Support.SetOptions options);

  #region Primitive Properties
      string Name {get; set;}
    #endregion
  }
}
