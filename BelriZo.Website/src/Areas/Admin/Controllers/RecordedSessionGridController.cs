/*
 * Supplies the recorded-session list to a Kendo grid. Select reads the session info for the
 * current data context from the injected business layer, and ToDataSourceResult applies the grid
 * request's paging, sorting and filtering to it.
 */
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Business.SessionRecording;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Web.Mvc.Attributes;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("C57E32FB-E607-4F4E-A697-56A2486105C6")]
    public class RecordedSessionGridController : BelriZoControllerBase
    {
        private readonly ISessionRecordingBusinessLayer _bl;

        public RecordedSessionGridController(ISessionRecordingBusinessLayer bl)
        {
            _bl = bl;
        }

        /// <summary>
        /// Select accepts only POST, so the grid's data source has to send its read requests as
        /// posts.
        /// </summary>
        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            var context = CurrentDataContext;
            var entries = _bl.ReadRecordedSessionInfo(context);
            return Json(entries.ToDataSourceResult(request));
        }
    }
}
