/*
 * Application record contract. Feedbacks has no setter, so callers change the list in place.
 */
namespace AutoFeedback.Data
{
  using System;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public interface IAppInfo : IModellerRecordBase
  {
    System.Guid Id { get; set; }
    string Name { get; set; }
    string Version { get; set; }
    IObservableList<IFeedback> Feedbacks { get; }
  }
}
