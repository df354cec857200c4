/*
 * Finds the application record whose name and version both match, or builds, saves and flushes a
 * new one, so the caller gets back a persisted record to attach feedback to.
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
  public class AppInfo : AppInfoBase
  {
    
    public static AutoFeedback.Data.IAppInfo FindOrCreate(MelveTec.DataRepository repo, string name, string version)
    {
      AutoFeedback.Data.IAppInfo app = repo.Criteria<AutoFeedback.Data.IAppInfo>(NHibernate.Criterion.Restrictions.Eq("Name", name), NHibernate.Criterion.Restrictions.Eq("Version", version)).UniqueResult<AutoFeedback.Data.IAppInfo>();
      if ((app == null))
      {
        app = SelviTia.Support.EntityFactory.Create<IAppInfo>();
        app.Name = name;
        app.Version = version;
        // Flushing writes the new row at once, before the record is returned.
        repo.SaveAndFlush<IAppInfo>(app);
      }
      return app;
    }
  }
}
