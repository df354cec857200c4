/*
 * Feeds a Kendo grid with the credentials that carry one tag, whose id is read from the posted
 * TagId value. Each credential is projected into a list view model, and ToDataSourceResult applies
 * the grid's paging, sorting and filtering.
 */
using System;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Website.Areas.WebClient.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;
using Kendo.Mvc;
using System.Linq;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	/// <summary>
	/// The controller handles the grid of credentials listed by tag.
	/// </summary>
	[PermitAuthenticatedUsers]
	public class CredentialListTagGridController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;

		public CredentialListTagGridController(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		/// <summary>
		/// Throws when TagId is absent or is not a valid GUID; it is parsed again on each access.
		/// </summary>
		private Guid TagId => new Guid(ValueProvider.GetValue("TagId").AttemptedValue);

		[HttpPost]
		public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
		{
			var dc = CurrentDataContext;
			// Select is deferred, so each view model is built only while ToDataSourceResult
			// enumerates the credentials.
			var transObj = _bl.ReadCredentialsByTag(dc, TagId, true).Select(c => new VMCredentialsList_Credential(c, false, false));
			return Json(transObj.ToDataSourceResult(request));
		}
	}
}
