/*
 * Html helpers that emit Bootstrap markup: a dropdown divider item and labels that carry the
 * control-label class.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using Pleasant.Extensions;

namespace BelriZo.Website.Helpers
{
    public static class BootstrapHtmlHelpers
    {
        public static MvcHtmlString DropdownSeperator(this HtmlHelper helper)
        {
            // Renders an empty li element with the divider class, with both opening and closing
            // tags.
            var liTag = new TagBuilder("li");
            liTag.AddCssClass("divider");
            return new MvcHtmlString(liTag.ToString(TagRenderMode.Normal));
        }

        public static MvcHtmlString BSLabelFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, IDictionary<string, object> htmlAttributes)
        {
            // Changes the caller's dictionary; when a class entry is combined, the two values are
            // joined with one space.
            htmlAttributes.AddOrModify("class", "control-label", (a, b) => a + " " + b);
            return html.LabelFor(expression, htmlAttributes);
        }

        public static MvcHtmlString BSLabelFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object htmlAttributes)
        {
            // Turns the anonymous object into a dictionary, where underscores in names become
            // hyphens, then calls the dictionary overload.
            var values = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            return BSLabelFor(html, expression, values);
        }
    }
}
