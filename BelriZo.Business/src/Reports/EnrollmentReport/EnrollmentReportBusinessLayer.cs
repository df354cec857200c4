/*
 * Produces enrollment data for the self-service reset report. It covers both regular users and
 * reset users, the latter converted through CopyToUser. GetEnrollmentReportInfo returns three
 * totals, and GetUserEnrollmentInfo returns one row per user. Both methods get each user's status
 * from the injected ISelfServeResetBusinessLayer, using the caller's data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.SelfServePasswordReset;

namespace BelriZo.Business.Reports.EnrollmentReport
{
    public class EnrollmentReportBusinessLayer : IEnrollmentReportBusinessLayer
    {
        private readonly ISelfServeResetBusinessLayer _bl;
        public EnrollmentReportBusinessLayer(ISelfServeResetBusinessLayer bl)
        {
            _bl = bl;
        }
        public EnrollmentReportInfo GetEnrollmentReportInfo(BelriZoDataContext dataContext)
        {
            using (var ds = new MelveTec.DataScope())
            {
                // Concat is deferred, so each Count below enumerates both sources again.
                var allUsers = ds.Repository.List<IUser>().Concat(ds.Repository.List<IResetUser>().Select(x => x.CopyToUser()));

                // Enrollment status is checked twice per user, once for each count. With 3 users
                // of whom 2 are enrolled, the results are 2 and 1.
                var count = allUsers.Count(x => _bl.VerifyUserEnrollmentStatus(dataContext,x.Id).Enrolled);
                var notCount = allUsers.Count(x => !_bl.VerifyUserEnrollmentStatus(dataContext,x.Id).Enrolled);
                // This count does not depend on enrollment, so one user can be counted both as
                // enrolled and as unable to enroll.
                var cantEnroll = allUsers.Count(x => !_bl.VerifyUserCanEnrollSelfForChallengePolicy(dataContext, x.Id));

                return new EnrollmentReportInfo(count,notCount,cantEnroll);
            }
        }


        public IList<UserEnrollmentInfo> GetUserEnrollmentInfo(BelriZoDataContext dataContext)
        {
            using (var ds = new MelveTec.DataScope())
            {
                var enrollList = new List<UserEnrollmentInfo>();

                var allUsers = ds.Repository.List<IUser>().Concat(ds.Repository.List<IResetUser>().Select(x => x.CopyToUser()));

                foreach (var user in allUsers)
                {
                    // A user with no challenge policy gets an empty policy title below.
                    var challengePolicy = _bl.ReadChallengePolicyForUser(dataContext, user.Id);

                    var enrollmentStatus = _bl.VerifyUserEnrollmentStatus(dataContext, user.Id);

                    enrollList.Add(new UserEnrollmentInfo
                        {
                            Id = user.Id,
                            FullName = user.DisplayName,
                            UserName = user.UserName,
                            CanEnroll = _bl.VerifyUserCanEnrollSelfForChallengePolicy(dataContext, user.Id),
                            ChallengePolicy = challengePolicy == null ? "" : challengePolicy.Title,
                            EmailConfig = enrollmentStatus.EmailStatus,
                            Enrolled = enrollmentStatus.Enrolled,
                            QuestionsConfig = enrollmentStatus.QuestionStatus,
                            TwoFactorConfig = enrollmentStatus.TwoFactorStatus
                        });
                }

                // Regular users come first, then reset users. The list is fully built inside the
                // using block, before the scope ends.
                return enrollList;
            }
        }
    }
}
