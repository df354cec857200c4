/*
 * Answers a Kendo grid's POST with the credential groups that match a posted search text. Each
 * group is wrapped in a results view model, and ToDataSourceResult shapes the list to the grid's
 * paging and sorting request.
 */
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Website.Areas.WebClient.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	[PermitAuthenticatedUsers]
	public class CredentialGroupResultGridController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;

		public CredentialGroupResultGridController(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		/// <summary>
		/// Reads the request value named CredentialGroupQuery; if it is absent, GetValue returns
		/// null and this property throws.
		/// </summary>
		private string CredentialGroupQuery => ValueProvider.GetValue(nameof(CredentialGroupQuery)).AttemptedValue;

		[HttpPost]
		public ActionResult Select([DataSourceRequest] DataSourceRequest request)
		{
			var dc = CurrentDataContext;
			var transObj = _bl.FindCredentialGroups(dc, CredentialGroupQuery).Select(c => new VMCredentialGroupsResult(c));
			return Json(transObj.ToDataSourceResult(request));
		}
	}
}
