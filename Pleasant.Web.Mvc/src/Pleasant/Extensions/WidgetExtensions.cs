/*
 * Renders links as Dojo dijit buttons that navigate when clicked. Each DojoActionButton overload
 * builds a URL with UrlHelper.GenerateUrl from its action, optional controller, route values and
 * attributes. MakeDojoButton then builds the button markup and, through the request's Pleasant
 * component factory, asks for Dojo and the dijit.form.Button module.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Pleasant.Web.Mvc.UI.Components;

namespace Pleasant.Extensions {
  public static class WidgetExtensions {
    public static MvcHtmlString DojoActionButton<T>(this HtmlHelper<T> htmlHelper, string linkText, string actionName) {
      // With no route name and includeImplicitMvcValues set to true, missing values such as the
      // controller are taken from the current request, so an action name alone links within the
      // current controller.
      var url = UrlHelper.GenerateUrl(null, actionName, null, null, htmlHelper.RouteCollection, htmlHelper.ViewContext.RequestContext, true);
      var result = htmlHelper.MakeDojoButton(linkText, url, null);
      return result;
    }

    public static MvcHtmlString DojoActionButton<T>(this HtmlHelper<T> htmlHelper, string linkText, string actionName, object routeValues) {
      // A null routeValues object gives an empty dictionary.
      var url = UrlHelper.GenerateUrl(null, actionName, null, new RouteValueDictionary(routeValues), htmlHelper.RouteCollection, htmlHelper.ViewContext.RequestContext, true);
      var result = htmlHelper.MakeDojoButton(linkText, url, null);
      return result;
    }
    public static MvcHtmlString DojoActionButton<T>(this HtmlHelper<T> htmlHelper, string linkText, string actionName, object routeValues, object htmlAttributes) {
      string url = UrlHelper.GenerateUrl(null, actionName, null, new RouteValueDictionary(routeValues), htmlHelper.RouteCollection, htmlHelper.ViewContext.RequestContext, true);
      var result = htmlHelper.MakeDojoButton(linkText, url, new RouteValueDictionary(htmlAttributes));
      return result;
    }

    public static MvcHtmlString DojoActionButton<T>(this HtmlHelper<T> htmlHelper, string linkText, string actionName, string controllerName) {
      string url = UrlHelper.GenerateUrl(null, actionName, controllerName, null, htmlHelper.RouteCollection, htmlHelper.ViewContext.RequestContext, true);
      var result = htmlHelper.MakeDojoButton(linkText, url, null);
      return result;
    }
    public static MvcHtmlString DojoActionButton<T>(this HtmlHelper<T> htmlHelper, string linkText, string actionName, string controllerName, object routeValues, object htmlAttributes) {
      string url = UrlHelper.GenerateUrl(null, actionName, controllerName, new RouteValueDictionary(routeValues), htmlHelper.RouteCollection, htmlHelper.ViewContext.RequestContext, true);
      var result = htmlHelper.MakeDojoButton(linkText, url, new RouteValueDictionary(htmlAttributes));
      return result;
    }
    public static MvcHtmlString DojoActionButton<T>(this HtmlHelper<T> htmlHelper, string linkText, string actionName, string controllerName, RouteValueDictionary routeValues, IDictionary<string, object> htmlAttributes) {
      string url = UrlHelper.GenerateUrl(null, actionName, controllerName, routeValues, htmlHelper.RouteCollection, htmlHelper.ViewContext.RequestContext, true);
      var result = htmlHelper.MakeDojoButton(linkText, url, htmlAttributes);
      return result;
    }

    private static MvcHtmlString MakeDojoButton<T>(this HtmlHelper<T> htmlHelper, string linkText, string link, IDictionary<string, object> htmlAttributes) {
      // Asks the request's shared Dojo registrar to enable Dojo and to require dijit.form.Button,
      // the widget type named by the data-dojo-type attribute below.
      htmlHelper.Pleasant().Dojo().Enable(true, true).RequireModule("dijit.form.Button");

      // A dojo/connect script placed inside the widget runs as its onClick handler and sets
      // window.location to the generated URL.
      string script = @"<script type=""dojo/connect"" data-dojo-event=""onClick"">";
      script += string.Format("window.location = \"{0}\";", link);
      script += "</script>";

      TagBuilder tag = new TagBuilder("button") {
        InnerHtml = (!string.IsNullOrEmpty(linkText) ? HttpUtility.HtmlEncode(linkText) : string.Empty) + script
      };
      // Caller attributes are merged first. MergeAttribute does not replace existing keys by
      // default, so a type or data-dojo-type given by the caller wins over the defaults below.
      tag.MergeAttributes(htmlAttributes);
      tag.MergeAttribute("data-dojo-type", "dijit.form.Button");
      tag.MergeAttribute("type", "button");
      return new MvcHtmlString(tag.ToString(TagRenderMode.Normal));
    }
  }
}
