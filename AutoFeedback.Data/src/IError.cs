/*
 * Error feedback: an IFeedback that also carries message text.
 */
namespace AutoFeedback.Data
{
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public interface IError : IFeedback, IModellerRecordBase
  {
    string Message { get; set; }
  }
}
