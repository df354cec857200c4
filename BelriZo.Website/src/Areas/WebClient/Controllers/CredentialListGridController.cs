/*
 * Serves a Kendo grid the credentials of one credential group, sorted by name. Each credential is
 * wrapped in a VMCredentialsList_Credential, which also receives the group's add-entries access
 * flag. The group id comes from the posted "CredentialGroupId" value, and Kendo applies the grid
 * request to the sorted sequence.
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
	public class CredentialListGridController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;
		public CredentialListGridController(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		/// <summary>
		/// Throws when CredentialGroupId is absent or not in GUID form.
		/// </summary>
		Guid CredentialGroupId { get { return new Guid(ValueProvider.GetValue("CredentialGroupId").AttemptedValue); } }

		[HttpPost]
		public virtual ActionResult Select([DataSourceRequest]DataSourceRequest request, GridCommand command = null)
		{
			var cdc = CurrentDataContext;
			var cg = _bl.ReadCredentialGroup(cdc, CredentialGroupId, 0) ?? new CredentialGroup { Id = CredentialGroupId, Credentials = new System.Collections.Generic.List<Credential>(), HasAddEntriesAccess = false };
			var canAddEntries = cg.HasAddEntriesAccess;
			var query = cg.Credentials.OrderBy(z => z.Name).Select(c => new VMCredentialsList_Credential(c, false, canAddEntries));
			return Json(query.ToDataSourceResult(request));
		}
	}
}
