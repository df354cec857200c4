/*
 * Serves a Kendo grid the results of a credential search. The posted "CredentialQuery" text is
 * passed to FindCredentials, and each hit is wrapped in a VMCredentialsList_Credential for the
 * grid.
 */
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using System.Linq;
using Obtics.Collections;
using BelriZo.Business;
using BelriZo.Website.Controllers;
using BelriZo.Website.Areas.WebClient.Models;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	[PermitAuthenticatedUsers]
	public class CredentialResultGridController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;
		public CredentialResultGridController(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		string CredentialQuery { get { return ValueProvider.GetValue("CredentialQuery").AttemptedValue; } }

		[HttpPost]
		public ActionResult Select([DataSourceRequest]DataSourceRequest request)
		{
			var dc = CurrentDataContext;
			// Each hit is read again by its Id through ReadCredential, one extra call per result.
			// The projection is lazy, so those reads happen only when ToDataSourceResult
			// enumerates the sequence.
			var credentials = _bl.FindCredentials(dc, CredentialQuery).Select(c => new VMCredentialsList_Credential(_bl.ReadCredential(dc, c.Id), true, false));
			var result = credentials.ToDataSourceResult(request);
			return Json(result);
		}
	}
}
