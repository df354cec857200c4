/*
 * Adds view helpers to HtmlHelper: enum drop-down overloads, a per-request entry point to the
 * Pleasant component factory, an HTML5 signature editor, display-or-edit switches, a partial that
 * may be optional, and a Kendo-safe template string. Pleasant keeps one DojoScriptRegistrar and
 * one HeadEditor in HttpContext.Items, so every call in a request shares them. The signature
 * editor loads its script through the EmbeddedResources route. Most of the other helpers pass the
 * work to the standard MVC Display, Editor and Partial helpers, and only choose between them or
 * change their output.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using Pleasant.Web.Mvc.UI;
using Pleasant.Web.Mvc.UI.Components;
using Pleasant.Web.Mvc.UI.Placeholder;

namespace Pleasant.Extensions {
  public static partial class HtmlHelperExtensions {
    public static MvcHtmlString DropDownListForEnum<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression) {
      // A filter that accepts every value, so this overload and the next one pass no restriction
      // to the full overload.
      Expression<Func<TProperty, bool>> filter = a => true;

      return helper.DropDownListForEnum(expression, filter, null);
    }
    public static MvcHtmlString DropDownListForEnum<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression, string optionLabel) {
      Expression<Func<TProperty, bool>> filter = a => true;

      return helper.DropDownListForEnum(expression, filter, optionLabel);
    }
    public static MvcHtmlString DropDownListForEnum<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression, Expression<Func<TProperty, bool>> filter) {
      return helper.DropDownListForEnum(expression, filter, null);
    }

    public static string GetExpressionText<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression) {
      return ExpressionHelper.GetExpressionText(expression);
    }

    public static ViewComponentFactory<TModel> Pleasant<TModel>(this HtmlHelper<TModel> helper) {
      var viewContext = helper.ViewContext;
      var httpContext = viewContext.HttpContext;

      // The first call in a request creates the registrar and stores it under its key, and later
      // calls in the same request reuse that instance.
      var dojoScriptRegistrar = httpContext.Items[DojoScriptRegistrar.Key] as DojoScriptRegistrar;
      if (dojoScriptRegistrar == null) {
        dojoScriptRegistrar = new DojoScriptRegistrar(viewContext, true);
        httpContext.Items[DojoScriptRegistrar.Key] = dojoScriptRegistrar;
      }

      var headEditor = httpContext.Items[HeadEditor.Key] as HeadEditor;
      if (headEditor == null) {
        headEditor = new HeadEditor();
        httpContext.Items[HeadEditor.Key] = headEditor;
        // The head editor is registered only when it is first created, so repeated calls in one
        // request do not register it twice.
        dojoScriptRegistrar.Register(headEditor);
      }

      // Register is called only while ScriptRegistrarFactory.Current is null; once it is set,
      // later calls leave it as it is.
      if (ScriptRegistrarFactory.Current == null) ScriptRegistrarFactory.Register(viewContext, dojoScriptRegistrar);
      return new ViewComponentFactory<TModel>(helper, dojoScriptRegistrar, headEditor);
    }
    public static MvcHtmlString MultiLineDisplayFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression) {
      var html = helper.DisplayFor(expression);
      // Line feeds become <br /> so that multi-line text keeps its breaks in HTML: "a\nb" renders
      // as "a<br />b".
      var newText = html.ToHtmlString().Replace("\n", "<br />").Replace(Environment.NewLine, "<br />");
      return MvcHtmlString.Create(newText);
    }

    public static MvcHtmlString SignatureEditorFor<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression) {
      // For m => m.Signature, the hidden input is named Signature, so the posted value binds to
      // that property, and the canvas id is SignatureCanvas.
      string propName = ExpressionHelper.GetExpressionText(expression);
      string canvasId = propName + "Canvas";

      string signatureJsUrl = UrlHelper.GenerateUrl("EmbeddedResources", "Index", "Erc", new RouteValueDictionary(new {path = "/Scripts/signature.js"}), helper.RouteCollection, helper.ViewContext.RequestContext, false);
      string initCanvasScript = "";
      try {
        var model = helper.ViewData.Model; // The extension method based on model can invoke to get a TModel  instance
        if (model != null) {
          // The property must hold a byte array, which is passed to loadCanvas as base64 so the
          // saved signature is shown. Any exception here, a failed cast included, is swallowed and
          // the canvas starts empty.
          var data = (byte[]) expression.Compile().Invoke(model); // The expression based on model can invoke this way
          if (data != null)
            initCanvasScript = "\nloadCanvas(\"" + canvasId + "\", \"" + Convert.ToBase64String(data) + "\");";
        }
      } catch {}

      // The template goes through string.Format, so any literal brace added to it must be doubled.
      // {0} is the canvas id, {1} the input name, {2} and {3} the width and height, {8} the script
      // URL and {9} the optional preload call.
      const string htmlTemplate = @"
<div class=""SignatureDiv"" style=""margin-top: 15px; margin-bottom: 15px;"">

  <canvas id=""{0}"" width=""{2}"" height=""{3}"" style=""position: relative; border: 2px solid #ccc;""><strong>[Your browser can not show this signature control (it needs html 5).]</strong></canvas>
  <input type=""hidden"" id=""{1}"" name=""{1}"" />
  
  <div style=""width: {2}px; text-align: center; margin-top: 0px; padding-top: 0px;"">
    <button type=""button"" onclick=""clearCanvas('{0}');"" style=""font-size: 1em; padding: 0px;"">Clear Signature</button>
  </div>
  
  <script src=""{8}""></script>
  <script>
    registerInitCanvasWithWindowOnLoad(""{0}"");
    registerSaveCanvasWithParentFormOnSubmit(""{1}"", ""{0}"");{9}
  </script>

</div>
";
      MvcHtmlString result = new MvcHtmlString(string.Format(htmlTemplate, canvasId, propName, 250, 100, "0px", "0px", "0", "0", signatureJsUrl, initCanvasScript));
      return result;
    }

    public static MvcHtmlString DisplayOrEditorFor<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression, bool editable) {
      if (editable) return helper.EditorFor(expression);
      else return helper.DisplayFor(expression);
    }
    public static MvcHtmlString DisplayOrMeasureEditorFor<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression, Type displayUnitType, bool editable) {
      if (editable) return helper.MeasureEditorFor(expression, displayUnitType);
      else return helper.MeasureDisplayFor(expression, displayUnitType);
    }
    public static MvcHtmlString DisplayOrTextAreaFor<TModel, TProperty>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TProperty>> expression, bool editable) {
      if (editable) return helper.TextAreaFor(expression);
      else return helper.DisplayFor(expression);
    }

    /// <summary>
    /// When required is true, this defers to MVC's Partial, which throws if the view is not found.
    /// Otherwise it looks the view up itself and renders nothing when the view is missing.
    /// </summary>
    public static MvcHtmlString Partial(this HtmlHelper htmlHelper, string partialViewName, object model, bool required) {
      if (required) {
        return htmlHelper.Partial(partialViewName, model);
      }

      using (StringWriter stringWriter = new StringWriter()) {
        ControllerContext controllerContext = htmlHelper.ViewContext.Controller.ControllerContext;
        ViewEngineResult viewEngineResult = ViewEngines.Engines.FindPartialView(controllerContext, partialViewName);

        if (viewEngineResult.View == null) return MvcHtmlString.Empty;

        // As MVC's Partial, the partial gets its own copy of the caller's ViewData (with the
        // caller's model when none is given), so the calling view's model stays.
        ViewDataDictionary viewData = new ViewDataDictionary(htmlHelper.ViewData);
        if (model != null) viewData.Model = model;
        ViewContext viewContext = new ViewContext(
          controllerContext, viewEngineResult.View, viewData, htmlHelper.ViewContext.Controller.TempData, stringWriter);
        // The view renders into the local StringWriter rather than the page output, and that text
        // becomes the result.
        viewEngineResult.View.Render(viewContext, stringWriter);

        return MvcHtmlString.Create(stringWriter.GetStringBuilder().ToString());
      }
    }
    public static MvcHtmlString Partial(this HtmlHelper htmlHelper, string partialViewName, bool required) {
      return htmlHelper.Partial(partialViewName, null, required);
    }

    public static MvcHtmlString KendoTemplateString(this HtmlHelper htmlHelper, string resource, params object[] placeholders) {
      // The resource is HTML-encoded and each # is escaped as \#, so Kendo's template engine shows
      // it as text instead of treating it as a code marker. The placeholders are formatted in
      // after that step, so they are neither encoded nor escaped: "A#{0}" with 5 gives "A\#5".
      return new MvcHtmlString(string.Format(htmlHelper.Encode(resource).Replace("#", @"\#"), placeholders));
    }
  }
}
