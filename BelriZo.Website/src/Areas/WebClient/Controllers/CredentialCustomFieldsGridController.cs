/*
 * Serves the custom user fields of one credential to a Kendo grid through a POST Select action.
 * The credential id is read from the request's value provider rather than bound as an action
 * parameter. Select reads the credential through the business layer and wraps each custom field in
 * a view model. ToDataSourceResult then applies the grid's paging, sorting and filtering before
 * the result goes back as JSON.
 */
using System;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using Kendo.Mvc;
using Pleasant.Extensions;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;
using BelriZo.Website.Areas.WebClient.Models;
using System.Linq;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	/// <summary>
	/// The controller handles the actions involving the custom fields data.
	/// </summary>
	[PermitAuthenticatedUsers]
	public class CredentialCustomFieldsGridController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;

		public CredentialCustomFieldsGridController(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		/// <summary>
		/// Parsed again on every access; throws if the request has no CredentialId value, because
		/// GetValue then returns null, or if the text is not a GUID.
		/// </summary>
		private Guid CredentialId => new Guid(ValueProvider.GetValue("CredentialId").AttemptedValue);

		private static void ReplaceMatching<T>(System.Collections.Generic.IList<T> collection, Func<T, bool> predicate, T withThis)
		{
			collection.Replace(collection.Single(predicate), withThis);
		}

		[HttpPost]
		public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
		{
			var dc = CurrentDataContext;
			// Guid.Empty skips the credential lookup and returns a plain empty JSON array instead
			// of a DataSourceResult.
			if (CredentialId != Guid.Empty)
			{
				// The projection is deferred, so each field is wrapped only when
				// ToDataSourceResult enumerates it.
				var transObj = ((CredentialObject)_bl.ReadCredential(dc, CredentialId)).CustomUserFields.Select(field => new VMCredentialCustomFieldEntry(field));
				return Json(transObj.ToDataSourceResult(request));
			}
			return Json(new System.Collections.Generic.List<VMCredentialCustomFields>());
		}
	}
}
