/*
 * One received instance of a feedback item. The time and the user id are nullable, so either may
 * be absent.
 */
namespace AutoFeedback.Data
{
  using System;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public interface IOccurrence : IModellerRecordBase
  {
    System.Guid Id { get; set; }
    Nullable<System.DateTime> DateReceived { get; set; }
    Nullable<System.Guid> UserGuid { get; set; }
    IFeedback Feedback { get; set; }
  }
}
