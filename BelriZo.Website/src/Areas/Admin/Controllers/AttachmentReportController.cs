using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.Reports.AttachmentReport;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The number and size of the attached files, and the files of at least a size (in MB).
    /// </summary>
    [Permission("B6C15E17-424E-4CAB-B316-EFBF4375B53F")]
    public class AttachmentReportController : BelriZoControllerBase
    {
        private readonly IAttachmentReportBusinessLayer _attachmentReportBusinessLayer;

        public AttachmentReportController(IAttachmentReportBusinessLayer attachmentReportBusinessLayer)
        {
            _attachmentReportBusinessLayer = attachmentReportBusinessLayer;
        }

        /// <summary>
        /// Without minSize the threshold is 0, which lists every attachment.
        /// </summary>
        public ActionResult Index(decimal? minSize)
        {
            var context = CurrentDataContext;
            return View(new VMAttachmentReport
            {
                NumberOfAttachedFiles = _attachmentReportBusinessLayer.GetNumberOfAttachedFiles(context),
                SizeOfAttachedFiles = _attachmentReportBusinessLayer.GetSizeOfAttachedFiles(context),
                InitialMinimumSize = minSize ?? 0
            });
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, decimal minSize)
        {
            // Fractions are allowed: a minSize of 0.5 keeps files of 500 000 bytes or more. Each
            // kept file's path is read with its own call.
            var context = CurrentDataContext;
            // The size asked for is in MB (1 000 000 bytes).
            var files = from m in _attachmentReportBusinessLayer.GetAttachments(context)
                        where m.FileData.Length >= minSize * 1000000
                        select new VMAttachmentReport_GridAttachment
                        {
                            Id = m.Id,
                            FullPath = _attachmentReportBusinessLayer.GetCredentialPath(context, m.CredentialObjectId),
                            AttachmentName = m.FileName,
                            Size = m.FileData.Length
                        };
            // The grid's paging, sorting and filtering are applied to the query here.
            return Json(files.ToDataSourceResult(request));
        }
    }
}
