using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Controllers;
using Pleasant.Extensions;
using Pleasant.Templating.Mvc;
using Pleasant.Templating.Mvc.Models;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The e-mail templates: the site's template data (each template is addressed by its data type), those with a
    /// stored template marked; a template's form, whose save stores it; and the reset that deletes the stored one, so
    /// the built-in text is sent again.
    /// </summary>
    [Permission(TemplatePermission.Id)]
    public class TemplateController : BelriZoControllerBase
    {
        private readonly IEmailTemplateBusinessLayer _templates;
        private readonly TemplateViewModelFactory _viewModels;
        private readonly IEnumerable<Pleasant.Templating.ITemplateData> _templateDatas;

        public TemplateController(IEmailTemplateBusinessLayer templates, TemplateViewModelFactory viewModels, IEnumerable<Pleasant.Templating.ITemplateData> templateDatas)
        {
            _templates = templates;
            _viewModels = viewModels;
            _templateDatas = templateDatas;
        }

        public ActionResult Index()
        {
            // Lists the stored templates so the index can mark which data types have one.
            ViewBag.Stored = _templates.ListTemplates(CurrentDataContext);
            // One row per registered template data, sorted by name so the list order stays stable.
            return View(_templateDatas.Select(VMTemplateData_Info.FromData).OrderBy(x => x.Name).ToList());
        }

        public ActionResult Edit(string dataType)
        {
            var template = _templates.LoadTemplate(CurrentDataContext, dataType);
            // A data type with no template gives 404 instead of an empty form.
            if (template == null)
                return HttpNotFound();
            return View(_viewModels.FromModel(template));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult Edit(VMTemplateBase model)
        {
            try
            {
                // The posted data type picks the template, and the form values are written onto it
                // before saving.
                var template = _templates.LoadTemplate(CurrentDataContext, model.DataType);
                model.SaveToModel(template);
                _templates.SaveTemplate(CurrentDataContext, template);
            }
            catch (BLFaultException e)
            {
                // The redirect reloads the form from storage, so the posted edits are not shown
                // again.
                AlertMessenger.Error(e.Message);
                return RedirectToAction("Edit", new { dataType = model.DataType });
            }

            AlertMessenger.Success(BelriZo_Website_Resources.SuccessfullySaved);
            return RedirectToAction("Index");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Reset(string dataType)
        {
            // Returns to the index with no alert, unlike a save.
            _templates.ResetTemplate(CurrentDataContext, dataType);
            return RedirectToAction("Index");
        }
    }
}
