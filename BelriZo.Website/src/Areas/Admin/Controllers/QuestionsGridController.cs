/*
 * Serves a Kendo grid of self-service password reset questions. Read builds one grid row per
 * question returned by the business layer, fills in the titles of the challenge policies that use
 * that question, and then lets ToDataSourceResult page, sort and filter the rows in memory.
 * Destroy deletes a single question by the row's Id and reports the result as a JSON status
 * object. The Permission attribute on the class applies to both actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.SelfServePasswordReset;
using BelriZo.Website.Controllers;
using MelveTec;
using BelriZo.Business;
using BelriZo.Website.Areas.Admin.Models;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
    public class QuestionsGridController : BelriZoControllerBase
    {
        private readonly ISelfServeResetBusinessLayer _bl;

        public QuestionsGridController(ISelfServeResetBusinessLayer bl)
        {
            _bl = bl;
        }

        public virtual ActionResult Read([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            // Query builds the complete question list before ToDataSourceResult runs, so the
            // grid's paging, sorting and filtering work over every question in memory.
            return Json(Query(new DataScope().Repository).ToDataSourceResult(request));
        }

        [ValidateAntiForgeryToken]
        public virtual ActionResult Destroy([DataSourceRequest] DataSourceRequest request,
                                            VMQuestion_GridEntry entry,
                                            GridCommand command = null)
        {
            try
            {
                _bl.DeleteQuestion(CurrentDataContext, entry.Id);
                return Json(new {status = "success", message = "Refresh"});
            }
            catch (Exception ex)
            {
                // The exception is caught and sent back as a normal JSON response with status
                // "error" and the exception message, so the grid receives a result rather than a
                // failed request.
                return Json(new {status = "error", message = ex.Message});
            }
        }

        protected IQueryable<VMQuestion_GridEntry> Query(DataRepository repo)
        {
            var list = new List<VMQuestion_GridEntry>();
            var questions = _bl.ReadQuestions(CurrentDataContext);

            foreach (var question in questions)
            {
                var entry = new VMQuestion_GridEntry();
                entry.FromQuestion(question);
                // This makes one business-layer call per question and relies on FromQuestion
                // having already set entry.Id. Example: a question used by policies titled "A" and
                // "B" gets "A, B", and a question with no policies gets an empty string.
                entry.Policies = String.Join(", ", _bl.GetChallengePoliciesForQuestion(CurrentDataContext, entry.Id).Select(x => x.Title));
                list.Add(entry);
            }

            return list.AsQueryable();
        }
    }
}
