/*
 * Serves credential grid data as JSON. Select reads TagId from the request values and lists the
 * credentials for that tag, or the user's favourites when TagId is Guid.Empty. Each credential is
 * mapped to VMCredentialsList_Credential, and the list is paged, sorted and filtered according to
 * the Kendo DataSourceRequest.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Website.Areas.WebClient.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
    [PermitAuthenticatedUsers]
    public class CredentialListVirtualGroupGridController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;

        public CredentialListVirtualGroupGridController(IBelriZoBusinessLayer bl)
        {
            this._bl = bl;
        }

        private Guid TagId
        {
            // A missing TagId value, or one not in GUID form, makes this getter throw.
            get { return new Guid(ValueProvider.GetValue("TagId").AttemptedValue); }
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            var ctx = Context;

            var ds = (TagId != Guid.Empty ?  _bl.ReadCredentialsByTag(ctx, TagId, true) : _bl.GetUserFavourites(ctx))
                .Select(c => new VMCredentialsList_Credential(c, false, false))
                .ToDataSourceResult(request);

            return Json(ds);
        }
    }
}
