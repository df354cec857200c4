/*
 * Feeds the audit log grid and its CSV and JSON downloads. Each action reads its rows from the
 * business layer for the current data context. When the AuditLogging feature is not activated,
 * each keeps only the first five rows. Exports build the file in memory and hand it to the browser
 * as a download. If the business layer returns null, the user gets an error alert and is sent back
 * to the logging page instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.IO;
using BelriZo.Business;
using BelriZo.Business.Data;
using Kendo.Mvc.UI;
using System.Web;
using Kendo.Mvc.Extensions;
using BelriZo.Localization;
using Pleasant.Web.Mvc;
using Pleasant.Extensions;
using BelriZo.Website.Controllers;
using BelriZo.Website.Filters;
using Pleasant.Web.Mvc.Attributes;


namespace BelriZo.Website.Areas.Admin.Controllers
{
    [PermissionAttribute("CA5D859F-6D8C-4AE6-95CC-D13324F1B582")]
    public class LoggingEventsGridController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public LoggingEventsGridController(IBelriZoBusinessLayer bl)
        {
            _bl = bl;
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest]  DataSourceRequest request, Kendo.Mvc.GridCommand command = null)
        {
            BelriZoDataContext DataContext = CurrentDataContext;
            // Reads every audit row. ToDataSourceResult then applies the grid's requested paging,
            // sorting and filtering in memory to that list.
            IList<AuditResultDisplay> results = _bl.ReadAuditDisplay(DataContext);

            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AuditLogging))
            {
                // Without the feature the grid sees at most five rows. With 200 stored events, its
                // total shows 5 and every page is drawn from those five.
                results = results.Take(5).ToList();
            }

            return Json(results.ToDataSourceResult(request));
        }

        public ActionResult ExportCsv([DataSourceRequest] DataSourceRequest request)
        {
            BelriZoDataContext DataContext = CurrentDataContext;
            IList<string> results = _bl.ReadAuditEventsForCsvExport(DataContext);
            // Null marks a failed read. An empty list is not an error and yields a file with only
            // the header line.
            if (results == null)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.LoggingExportError);
                return RedirectToAction("Index", "Logging");
            }
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AuditLogging))
            {
                // Trimming happens before writing, so a CSV without the feature holds the header
                // line plus at most five event lines.
                results = results.Take(5).ToList();
            }
            //DateSlashTime", EventType", "Description", "Usage Comment"
            var stream = new MemoryStream();
            var streamWriter = new StreamWriter(stream, Encoding.UTF8);
            // The header uses localized column names. Each following line comes preformatted from
            // the business layer and is written as is.
            streamWriter.WriteLine(string.Join(",", new string[] { BelriZo_Website_Resources.DateSlashTime, BelriZo_Website_Resources.EventType, BelriZo_Website_Resources.Description, BelriZo_Website_Resources.UsageComment }));
            foreach (string s in results)
            {
                streamWriter.WriteLine(s);
            }
            // Flush pushes buffered text into the stream, and resetting Position to 0 makes File
            // send from the start; without either the download would be short or empty. The writer
            // is not disposed because that would also close the stream that File still has to
            // read.
            streamWriter.Flush();
            stream.Position = 0;
            return this.File(stream, "text/comma-separated-values", "AuditLog.csv");
        }

        public ActionResult ExportJson([DataSourceRequest] DataSourceRequest request)
        {
            BelriZoDataContext DataContext = CurrentDataContext;
            IList<string> results = _bl.ReadAuditEventsForJsonExport(DataContext);
            if (results == null)
            {
                AlertMessenger.Error(BelriZo_Website_Resources.LoggingExportError);
                return RedirectToAction("Index", "Logging");
            }
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.AuditLogging))
            {
                results = results.Take(5).ToList();
            }
    
            var stream = new MemoryStream();
            var streamWriter = new StreamWriter(stream, Encoding.UTF8);
            // Each string from the business layer is written on its own line.
            foreach (string s in results)
            {
                streamWriter.WriteLine(s);
            }
            streamWriter.Flush();
            stream.Position = 0;
            return this.File(stream, "application/json", "AuditLog.json");
        }
    }
}
