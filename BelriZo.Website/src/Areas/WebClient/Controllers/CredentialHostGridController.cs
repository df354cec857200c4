/*
 * Lists the hosts linked to one credential object for a Kendo grid. It derives from plain
 * Controller and takes its data context from an injected provider. The credential object id
 * arrives as a bound action parameter.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Business.PasswordAutoChange;
using BelriZo.Website.Areas.WebClient.Models.PasswordAutoChange;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	[PermitAuthenticatedUsers]
	public class CredentialHostGridController : Controller
	{
		private readonly IPasswordAutoChangeBusinessLayer _bl;
		private readonly IBelriZoDataContextProvider _contextProvider;

		public CredentialHostGridController(IPasswordAutoChangeBusinessLayer bl, IBelriZoDataContextProvider contextProvider)
		{
			_bl = bl;
			_contextProvider = contextProvider;
		}

		[HttpPost]
		public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, Guid credentialObjectId, GridCommand command = null)
		{
			var dc = _contextProvider.Current;
			// Hosts are sorted by name before Kendo applies the request, so this is the order the
			// grid gets when it sends no sort of its own.
			var transObj = _bl.ReadCredentialHostsByCredentialObject(dc, credentialObjectId).OrderBy(x => x.Name).Select(x => VMCredentialHost.FromBusinessObject(x));
			return Json(transObj.ToDataSourceResult(request));
		}
	}
}
