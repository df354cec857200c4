/*
 * Serves a Kendo grid the history of one credential. The credential id is read from the posted
 * "CredentialId" value, and each history item is wrapped in a VMCredentialHistoryEntry view model.
 * Kendo then applies the grid request's paging, sorting and filtering before the result goes back
 * as JSON.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using Pleasant.Web.Mvc.Attributes;
using BelriZo.Website.Controllers;
using BelriZo.Website.Areas.WebClient.Models;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	[PermitAuthenticatedUsers]
	public class CredentialHistoryGridController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;
		public CredentialHistoryGridController(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		/// <summary>
		/// Throws if the request has no CredentialId value or its text is not in GUID form.
		/// </summary>
		Guid CredentialId { get { return new Guid(ValueProvider.GetValue("CredentialId").AttemptedValue); } }

		[HttpPost]
		public virtual ActionResult Select([DataSourceRequest]DataSourceRequest request, GridCommand command = null)
		{
			var cdc = CurrentDataContext;
			var query = _bl.ReadCredentialHistory(cdc, CredentialId).Select(ch => new VMCredentialHistoryEntry(ch));
			return Json(query.ToDataSourceResult(request));
		}
	}
}
