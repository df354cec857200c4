/*
 * Admin pages for creating, viewing and editing user policies under Users/Policies, gated by
 * AdministerUsersPermission. Each action builds an operation context through GetContext and calls
 * the policies business layer. It maps between edit or detail view models and business objects.
 * POST actions require a valid anti-forgery token and valid model state. They report outcomes
 * through AlertMessenger and redisplay the submitted form on failure. SelectIpFilteringPolicies
 * returns IP filter policies as JSON shaped for a Kendo data source.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using BelriZo.Business.Policies;
using Pleasant.Context;
using Pleasant.Extensions;
using BelriZo.Website.Areas.Users.Models;
using BelriZo.Website.Controllers;
using BelriZo.Localization;
using BelriZo.Website.Filters;
using BeltaTor.Localization;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Attributes;
using BelriZo.Business;

namespace BelriZo.Website.Areas.Users.Controllers.Policies
{
	[RouteArea("Users")]
	[RoutePrefix("Policies")]
	[Permission(typeof(BeltaTor.AdministerUsersPermission))]
	public class PoliciesController : BelriZoControllerBase
	{
		/// <summary>
		/// Business layer with policy operations
		/// </summary>
		public IPoliciesBusinessLayer PoliciesBusinessLayer { get; }

		/// <summary>
		/// Create a policies controller
		/// </summary>
		/// <param name="policiesBusinessLayer">Policies business layer</param>
		public PoliciesController(IPoliciesBusinessLayer policiesBusinessLayer)
		{

			PoliciesBusinessLayer = policiesBusinessLayer;

		}

		/// <summary>
		/// Create an editable view of a new policy
		/// </summary>
		/// <returns></returns>
		[HttpGet, Route("Create")]
		public ActionResult Create()
		{
			// The first load starts with the create-another option cleared.
			ViewBag.CreateAnother = false;
			
				return View(new VMBelriZoUserPolicy_Edit());
			
		}

		/// <summary>
		/// Try and create a policy with submitted values
		/// </summary>
		/// <param name="policy"></param>
		/// <param name="createAnother"></param>
		/// <returns></returns>
		[HttpPost, Route("Create"), ValidateAntiForgeryToken]
		public ActionResult Create(VMBelriZoUserPolicy_Edit policy, bool createAnother)
		{
			// The posted choice is echoed back so the redisplayed form keeps it on every path.
			ViewBag.CreateAnother = createAnother;
			
			// Invalid input skips the business layer entirely and redisplays the posted values
			// with their validation errors.
			if (ModelState.IsValid)
			{
				try
				{
					var context = GetContext();

					PoliciesBusinessLayer.CreatePolicy(context, policy.ToBusinessObject());

					AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.CreatedSuccessfully, policy.Name));
					

                    if (createAnother)
					{
						// Without clearing, MVC HTML helpers would render the just-posted values
						// from ModelState instead of the blank model's.
						ModelState.Clear();
						return View(new VMBelriZoUserPolicy_Edit());
					}

					return RedirectToAction("Index", "Policies", new { area = "Users" });
                    
				}
				catch (BLFaultException frm)
				{
					AlertMessenger.Error(frm.Message);
					return View(policy);
				}
			}
			else
			{
				
					return View(policy);
			}
		}

		/// <summary>
		/// Details of a particular policy
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		[HttpGet, Route("{id}/Detail")]
		public ActionResult Detail(Guid id)
		{
			var context = GetContext();

            var user = new VMBelriZoUserPolicy_Details(PoliciesBusinessLayer.ReadPolicy(context, id));
            
			return View(user);
		}

		/// <summary>
		/// Editable values of a policy
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		[HttpGet, Route("{id:guid}/Edit")]
		public ActionResult Edit(Guid id)
		{
			var context = GetContext();

            var user = new VMBelriZoUserPolicy_Edit(PoliciesBusinessLayer.ReadPolicy(context, id));
            
			return View(user);
		}
		
		/// <summary>
		/// Attempt to update a policy
		/// </summary>
		/// <param name="policy"></param>
		/// <returns></returns>
		[HttpPost, Route("{id:guid}/Edit"), ValidateAntiForgeryToken]
		public ActionResult Edit(VMBelriZoUserPolicy_Edit policy)
		{
			// This follows the same pattern as Create: update only when valid, show the fault
			// message and redisplay on failure.
			if (ModelState.IsValid)
			{
				try
				{
					var context = GetContext();

					PoliciesBusinessLayer.UpdatePolicy(context, policy.ToBusinessObject());

					AlertMessenger.Success(string.Format(BeltaTor_Mvc_Resources.Updated, policy.Name));
					
					return RedirectToAction("Detail", "Policies", new { area = "Users" });
				}
				catch (BLFaultException ex)
				{
					AlertMessenger.Error(ex.Message);
					return View(policy);
				}
			}
			return View(policy);
		}
		
		[Route("{id}/Details/SelectIpFilteringPolicies")]
		public ActionResult SelectIpFilteringPolicies(Guid id, [Kendo.Mvc.UI.DataSourceRequest] Kendo.Mvc.UI.DataSourceRequest request)
		{
			var context = GetContext();
			
		    // Each IP filter policy linked to the policy id is wrapped in a VMIpFilterPolicy
		    // before Kendo paging, sorting and filtering are applied.
		    var policies = PoliciesBusinessLayer.ReadIpFilterPolicies(context, id).Select(i => new VMIpFilterPolicy(i));
            
            // ToDataSourceResult applies the grid request's paging, sorting and filtering to the
            // sequence and enumerates it.
            var books = policies.ToDataSourceResult(request);
		    
			return Json(books);
		}

		/// <summary>
		/// This builds a context the same way as LicenseController: resolve the provider from the
		/// OWIN resolver, then build from the OWIN context, once per call.
		/// </summary>
		private IBelriZoOperationContext GetContext()
		{
			return HttpContext.GetOwinContext().GetDependencyResolver().GetInstance<IBelriZoWebOperationContextProvider>()
				.Build(HttpContext.GetOwinContext());
		}
	}
}
