/*
 * Finds the error entry for an application and message, or creates, saves and flushes one. Repeats
 * of the same message for that application therefore share one Error record.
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
  public class Error : ErrorBase
  {
    
    public static AutoFeedback.Data.IError FindOrCreate(MelveTec.DataRepository repo, AutoFeedback.Data.IAppInfo appInfo, string message)
    {
      AutoFeedback.Data.IError error = repo.Criteria<AutoFeedback.Data.IError>(NHibernate.Criterion.Restrictions.Eq("AppInfo", appInfo), NHibernate.Criterion.Restrictions.Eq("Message", message)).UniqueResult<AutoFeedback.Data.IError>();
      if ((error == null))
      {
        error = SelviTia.Support.EntityFactory.Create<IError>();
        // Setting AppInfo also adds the new error to that application's Feedbacks, through the
        // Feedback setter.
        error.AppInfo = appInfo;
        error.Message = message;
        repo.SaveAndFlush<IError>(error);
      }
      return error;
    }
  }
}
