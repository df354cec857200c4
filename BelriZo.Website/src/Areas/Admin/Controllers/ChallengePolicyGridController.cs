/*
 * Backs a Kendo grid that lists challenge policies. Read builds one entry per policy returned by
 * the business layer, adding counts of enrolled users, unenrolled users and questions, then
 * applies the grid request. Destroy deletes the policy with the entry's Id and answers with a JSON
 * status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Business.SelfServePasswordReset;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
    public class ChallengePolicyGridController : BelriZoControllerBase
    {
        public ChallengePolicyGridController(ISelfServeResetBusinessLayer bl)
        {
            _bl = bl;
        }

        private readonly ISelfServeResetBusinessLayer _bl;

        public virtual ActionResult Read([DataSourceRequest]DataSourceRequest request, GridCommand command = null)
        {
          // Query builds every entry first, so the grid's paging and filtering run over the
          // finished in-memory list.
          return Json(Query(new DataScope().Repository).ToDataSourceResult(request));
        }

        [ValidateAntiForgeryToken]
        public virtual ActionResult Destroy([DataSourceRequest]DataSourceRequest request, VMChallengePolicy_GridEntry entry, GridCommand command = null)
        {
            // Failures come back as an error status carrying the exception message; success tells
            // the client to refresh the grid.
            try
            {
                _bl.DeleteChallengePolicy(CurrentDataContext, entry.Id);
                return Json(new { Status = "success", Action = "Refresh" });
            }
            catch (Exception e)
            {
                return Json(new { Status = "error", e.Message });
            }
        }

        protected IQueryable<VMChallengePolicy_GridEntry> Query(DataRepository repo)
        {
            var policies = new List<VMChallengePolicy_GridEntry>();

            var dbChallenges = _bl.ReadChallengePolicies(CurrentDataContext, null);
            foreach (var challenge in dbChallenges)
            {
                var newVm = new VMChallengePolicy_GridEntry();
                newVm.FromPolicy(challenge);
                // Each policy costs three more business-layer reads, and each count is just the
                // size of the list returned.
                newVm.EnrolledUsers = _bl.GetEnrolledUsersForChallengePolicy(CurrentDataContext, newVm.Id).Count;
                newVm.UnenrolledUsers = _bl.GetUnenrolledUsersForChallengePolicy(CurrentDataContext, newVm.Id).Count;
                newVm.QuestionCount = _bl.ReadQuestionsForChallengePolicy(CurrentDataContext, newVm.Id).Count;
                policies.Add(newVm);
            }

            // AsQueryable wraps the in-memory list so ToDataSourceResult can take it as an
            // IQueryable.
            return policies.AsQueryable();
        }
    }
}
