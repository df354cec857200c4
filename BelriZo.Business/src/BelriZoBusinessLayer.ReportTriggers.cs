/*
 * Reads and deletes scheduled email-report triggers, each stored as a processor instance whose
 * processor type is ReportEmailProcessor. Every method opens its own DataScope, works through its
 * Repository and disposes the scope on return. Deletion is allowed only for an administrator or
 * for the user recorded in the report's parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor;
using Pleasant.Logging;
using BelriZo.Business.Data;
using AdministerUsersPermission = BeltaTor.AdministerUsersPermission;

namespace BelriZo.Business
{

    public partial class BelriZoBusinessLayer : IBelriZoBusinessLayer
    {
        private static readonly ILog _log = LogManager.GetCurrentClassLogger();

        public IList<ReportTrigger> DoGetAllReportTriggers(BelriZoDataContext dataContext)
        {
            using (DataScope dataScope = new DataScope())
            {
                // The filter compares against the stored type name string, so only report-email
                // processors are returned; a trigger that is not an IScheduledTrigger reaches
                // FromDataModel as null through the as cast.
                IList<ReportTrigger> results =
                    dataScope.Repository.Linq<IProcessorInstance>()
                        .Where(p => p.ProcessorType == typeof(ReportEmailProcessor).SimpleAssemblyQualifiedName())
                        .Select(p => ReportTrigger.FromDataModel(p.Trigger as IScheduledTrigger, p))
                        .ToList();

                return results;
            }
        }



        public void DoDeleteReportTrigger(BelriZoDataContext dataContext, Guid processorId)
        {
            using (DataScope dataScope = new DataScope())
            {
                IProcessorInstance p = dataScope.Repository.Single<IProcessorInstance>(processorId);

                //check that the active user has permission to delete the trigger...
                IUser activeUser = dataContext.CurrentUser;
                // Holding the administer-users permission counts as being an administrator here,
                // and it skips the ownership check below.
                bool isAdmin = activeUser.HasPermission(new AdministerUsersPermission());

                //confirm permission...
                ReportEmailParameters parameters = (ReportEmailParameters)p.ParameterObject;
                // The parameters must be ReportEmailParameters or the cast throws; a
                // non-administrator may delete only when the report's CurrentUserId equals their
                // own id.
                if (!isAdmin && parameters.CurrentUserId != activeUser.Id)
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                           "\" cannot delete a scheduled report created by another user.");
                }

                // The trigger is deleted along with its processor, and only the second call
                // flushes, after both deletions have been requested.
                dataScope.Repository.Delete(p.Trigger);
                dataScope.Repository.DeleteAndFlush(p);
            }
        }

        public ReportTrigger DoGetReportTrigger(BelriZoDataContext dataContext, Guid processorId)
        {
            using (DataScope dataScope = new DataScope())
            {
                IProcessorInstance p = dataScope.Repository.Single<IProcessorInstance>(processorId);
                // The trigger is looked up again by its id as an IScheduledTrigger instead of
                // using p.Trigger directly.
                IScheduledTrigger trigger = dataScope.Repository.SingleOrDefault<IScheduledTrigger>(p.Trigger.Id);
                return ReportTrigger.FromDataModel(trigger, p);
            }
        }

        /// <summary>
        /// Pairs a credential with a flag saying whether password access applies to it.
        /// </summary>
        private class HasPasswordAccessWithCredential
        {
            public ICredential Credential { get; set; }

            public bool HasPasswordAccess { get; set; }

            public HasPasswordAccessWithCredential(ICredential credential, bool hasPasswordAccess)
            {
                Credential = credential;
                HasPasswordAccess = hasPasswordAccess;
            }
        }

        /// <summary>
        /// Holds a property name in Prop and two values for it in ValA and ValB.
        /// </summary>
        public class Variance
        {
            public string Prop { get; set; }

            public object ValA { get; set; }

            public object ValB { get; set; }
        }
    }
}
