/*
 * Serves the Kendo grid of file attachments for one credential to authenticated users. The
 * credential id comes from the request's CredentialId value, and the query is narrowed to that
 * credential's attachments. Destroy is overridden to delete through the business layer with both
 * the credential id and the attachment id.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Areas.WebClient.Helpers;
using BelriZo.Website.Areas.WebClient.Models;
using MelveTec;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;
using Pleasant.Web.Mvc.ViewModel;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
    [PermitAuthenticatedUsers]
    public class CredentialAttachmentGridController : KendoGridController<VMCredentialAttachment, IFileAttachment>
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly IBelriZoDataContextProvider _contextProvider;
        
        public CredentialAttachmentGridController(IBelriZoBusinessLayer bl, IBelriZoDataContextProvider contextProvider)
        {
            _bl = bl;
            _contextProvider = contextProvider;
        }

        private Guid CredentialId
        {
            // Parsed on every access. A missing CredentialId makes GetValue return null and the
            // read throws, and a malformed value throws a FormatException.
            get { return new Guid(ValueProvider.GetValue("CredentialId").AttemptedValue); }
        }

        protected override IQueryable<IFileAttachment> Query(DataRepository repo)
        {
            // The filter reads CredentialId, so every grid read request must carry that value.
            return base.Query(repo).Where(a => a.CredentialObject.Id == CredentialId);
        }

        [ValidateAntiForgeryToken, HttpPost]
        public override ActionResult Destroy([DataSourceRequest]DataSourceRequest request, VMCredentialAttachment vm)
        {
            if (ModelState.IsValid)
            {
                // Deletion is scoped to the credential named in the request. OnAfterChange runs
                // only after the business layer returns, and an empty JSON object signals success.
                _bl.DeleteAttachment(_contextProvider.Current, CredentialId, vm.Id);
                OnAfterChange();
                return Json(new {});
            }
            return Json(ModelState.ToDataSourceResult());
        }
    }

}
