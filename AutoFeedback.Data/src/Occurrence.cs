/*
 * Concrete, lazily loaded occurrence entity; all of its members come from OccurrenceBase.
 */
namespace AutoFeedback.Data
{
  using System;
  using Castle.ActiveRecord;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  [ActiveRecord(Lazy=true)]
  public class Occurrence : OccurrenceBase
  {
  }
}
