/*
 * Finds the usage record for an application and a feature name, or creates, saves and flushes one.
 * Each feature name thus has one record per AppInfo, and occurrences attach to that record.
 */
namespace AutoFeedback.Data
{
  using System;
  using Castle.ActiveRecord;
  using NHibernate.Criterion;
  using MelveTec;
  using SelviTia.Support;
  using SelviTia.Support.Wpf;
  
  [ActiveRecord(Lazy=true)]
  public class FeatureUsage : FeatureUsageBase
  {
    
    public static AutoFeedback.Data.IFeatureUsage FindOrCreate(MelveTec.DataRepository repo, AutoFeedback.Data.IAppInfo appInfo, string name)
    {
      AutoFeedback.Data.IFeatureUsage featureUsage = repo.Criteria<AutoFeedback.Data.IFeatureUsage>(NHibernate.Criterion.Restrictions.Eq("AppInfo", appInfo), NHibernate.Criterion.Restrictions.Eq("Name", name)).UniqueResult<AutoFeedback.Data.IFeatureUsage>();
      if ((featureUsage == null))
      {
        featureUsage = SelviTia.Support.EntityFactory.Create<IFeatureUsage>();
        // AppInfo is set before the save. Its SaveUpdate cascade also saves the AppInfo if that
        // record has not been saved yet.
        featureUsage.AppInfo = appInfo;
        featureUsage.Name = name;
        repo.SaveAndFlush<IFeatureUsage>(featureUsage);
      }
      return featureUsage;
    }
  }
}
