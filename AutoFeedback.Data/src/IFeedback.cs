/*
 * Common feedback contract: a key, the owning application and a list of occurrences.
 */
namespace AutoFeedback.Data
{
  using System;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public interface IFeedback : IModellerRecordBase
  {
    System.Guid Id { get; set; }
    IObservableList<IOccurrence> Occurrences { get; }
    IAppInfo AppInfo { get; set; }
  }
}
