/*
 * Feeds the Kendo grid of access rows for one credential or group. The object's id comes from the
 * request's "Id" value. Its rows are ordered by rule type, turned into grid rows and then paged,
 * sorted and filtered by Kendo according to the grid request.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Business.Security;
using BelriZo.Website.Areas.WebClient.Models.Security;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{

	[PermitAuthenticatedUsers]
	public class SecurityGridController : BelriZoControllerBase
	{
		private readonly ISecurityBusinessLayer _securityBusinessLayer;

		public SecurityGridController(ISecurityBusinessLayer securityBusinessLayer)
		{
			_securityBusinessLayer = securityBusinessLayer;
		}

		/// <summary>
		/// Parsed on each access; throws if "Id" is absent or not a valid GUID.
		/// </summary>
		private Guid CredentialObjectId
		{
			get
			{
				return new Guid(ValueProvider.GetValue("Id").AttemptedValue);
			}
		}

		[HttpPost]
		public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
		{
			BelriZoDataContext dc = CurrentDataContext;




			var result = _securityBusinessLayer.ReadAccessRowsByCredentialObject(dc, CredentialObjectId)

						   .OrderBy(x => x.AccessRuleType)
						   .Select(x => new VMSecurity
						   {
							   AccessRowId = x.AccessRowId,
							   PermissionSetName = x.PermissionSetName,
							   IsInherited = x.IsInherited,
							   InheritedFrom = (x.CredentialObjectPath ?? "").TrimEnd(new char[] { '/' }),
							   AccessExpiry = x.AccessExpiry,
							   Id = x.Id,
							   Name = x.AccessRuleType == AccessRuleType.User ? string.Format("{0} ({1})", x.UserDisplayName, x.Name) : string.Format("[{0}]", x.Name),
							   CanDelete = x.CanDelete,
						   });

			// ToDataSourceResult applies the grid's paging, sorting and filtering to the projected
			// rows.
			return Json(result.ToDataSourceResult(request));
		}
	}
}
