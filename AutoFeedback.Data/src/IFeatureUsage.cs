/*
 * Feature usage feedback: an IFeedback that also carries a feature name.
 */
namespace AutoFeedback.Data
{
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  public interface IFeatureUsage : IFeedback, IModellerRecordBase
  {
    string Name { get; set; }
  }
}
