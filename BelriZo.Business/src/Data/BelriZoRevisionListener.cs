using System;
using System.Diagnostics;
using Common.Logging;
using NHibernate.Envers;
using MelveTec;
using Pleasant.DependencyInjection;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Listener should set the current user of revision entity
    /// </summary>
	public class BelriZoRevisionListener : IRevisionListener
    {
        public static readonly ILog Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Envers calls this for every new revision and stamps it with the user taken from the
		/// current data context.
		/// </summary>
		public void NewRevision(object revisionEntity)
		{
            RevisionHistory revisionHistory = (RevisionHistory)revisionEntity;
            var dataContextProvider = Service.Get<IBelriZoDataContextProvider>();
		    BelriZoDataContext dataContext = dataContextProvider.Current;

            // If this happens it's a big issue as, for instance, revision history won't
            // be able to distinguish edits by system updates from edits by actual users.
            // There may be other weird concequences.  Something wasn't initialized correctly.
			if(dataContext == null) 
			{
				Log.Warn("Attempting to save data with no DataContext set:" + Environment.NewLine + (new StackTrace()));
				dataContext = new BelriZoDataContext(Guid.Empty, "unset", "0.0.0.0", "unset", AuditSessionType.Unknown);
			}
			IUser user = dataContext.CurrentUser;
            revisionHistory.User = user;
			
            // Username is copied as well, so the history keeps a name even when it is read without
            // loading the user.
            if(user != null)
            {
                revisionHistory.Username = user.UserName;
            }
		}
	}
}
