/*
 * Serves a Kendo grid of templates listed from the injected template repository, and lets the grid
 * only read and delete them. A delete loads the entity by the row's id and runs the pre-delete
 * hook. If model state is then invalid, the errors go back to the grid as a data source result.
 * Otherwise the entity is deleted, the after-change hook runs and an empty JSON object is
 * returned.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using MelveTec;
using Pleasant.Templating.Mvc.Models;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;

namespace Pleasant.Templating.Mvc.Controllers {
	[Permission("12A7A698-DF8B-4459-BCA5-8B7232371D10")]
	[RouteArea("Templating")]
	[RoutePrefix("TemplateGrid")]
	[OverrideableRoute("{action}")]
	public class TemplateGridController : KendoGridController<VMTemplate_GridEntry, ITemplate> {

		private readonly ITemplateRepository _templateRepository;

		
		
		// DI
		public TemplateGridController(ITemplateRepository templateRepository) {
			if (templateRepository == null) {
				throw new ArgumentNullException("templateRepository");
			}

			_templateRepository = templateRepository;
		}

		
		/// <summary>
		/// Rows come from the template repository, not from the repository passed in.
		/// </summary>
		protected override IQueryable<ITemplate> Query(DataRepository repo) {
			return _templateRepository.List();
		}

		protected override JsonResult ExecuteDestroy(DataSourceRequest request, VMTemplate_GridEntry vm) {
			ITemplate entity = _templateRepository.Load(vm.Id);


            OnBeforeDelete(entity);

            // Checked after the pre-delete hook so that any error recorded there stops the delete.
            if (!ModelState.IsValid) {
                return Json(ModelState.ToDataSourceResult());
            }


            _templateRepository.Delete(entity);

            OnAfterChange();

			return Json(new { });
		}

		/// <summary>
		/// Grid inserts and updates both throw, so templates are created and edited elsewhere.
		/// </summary>
		protected override void OnBeforeInsert(ITemplate model) {
			throw new NotSupportedException("Creation must be done via TemplateController.");
		}

		protected override void OnBeforeUpdate(ITemplate model) {
			throw new NotSupportedException("Updates must be done via TemplateController.");
		}

		
	}
}
