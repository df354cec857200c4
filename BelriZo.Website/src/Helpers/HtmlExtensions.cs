using System;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Website.Areas.Admin.Models;
using Pleasant.Extensions;
using BeltaTor;
using Pleasant.VirtualFileSystem;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Helpers
{

    public static class HtmlExtensions
    {
        /// <summary>
        /// Generates a bootstrapped yes no radio button for given model's field
        /// </summary>
        /// <typeparam name="TModel">Model of the strongly typed display or editor</typeparam>
        /// <typeparam name="TValue">Value of the strongly typed display or editor</typeparam>
        /// <param name="helper">An extended Html Helper class</param>
        /// <param name="expression">An expression to be evaluated against the current ViewPage</param>
        /// <returns>HTML inputs bound to a yes no response</returns>
        public static MvcHtmlString YesNoRadioFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression)
        {
            return helper.EditorFor(expression, "YesNoRadio");
        }

        /// <summary>
        /// Boolean value of whether or not to allow the users url's to be auto linked in their credential entry descriptions.
        /// </summary>
        /// <param name="helper">An extended Html Helper class</param>
        /// <returns>string interpretation of boolean value</returns>
        public static string ClickableLinks(this HtmlHelper helper)
        {
            var globalSettings = new GlobalSettings();
            return globalSettings.ClickableLinks.ToString().ToLower();
        }

        /// <summary>
        /// Boolean value of whether or not to warn the user before allowing the user to leave this app and follow a link.
        /// </summary>
        /// <param name="helper">An extended Html Helper class</param>
        /// <returns>string interpretation of boolean value</returns>
        public static string WarnLinks(this HtmlHelper helper)
        {
            var globalSettings = new GlobalSettings();
            return globalSettings.WarnLinks.ToString().ToLower();
        }

        /// <summary>
        /// Generates a bootstrapped checkbox for given model's field
        /// </summary>
        /// <typeparam name="TModel">Model of the strongly typed display or editor</typeparam>
        /// <typeparam name="TProperty">Value of the strongly typed display or editor</typeparam>
        /// <param name="html">An extended Html Helper class</param>
        /// <param name="expression">An expression to be evaluated against the current ViewPage</param>
        /// <returns>html input checkbox</returns>
        public static MvcHtmlString BSCheckBoxFor<TModel, TProperty>(this HtmlHelper<TModel> html, Expression<Func<TModel, TProperty>> expression)
        {
            return html.EditorFor(expression, "BootstrapCheckbox");
        }

        /// <summary>
        /// Generates a bootstrapped disabled checkbox for given model's field
        /// </summary>
        /// <typeparam name="TModel">Model of the strongly typed display or editor</typeparam>
        /// <typeparam name="TProperty">Value of the strongly typed display or editor</typeparam>
        /// <param name="html">An extended Html Helper class</param>
        /// <param name="expression">An expression to be evaluated against the current ViewPage</param>
        /// <returns>html input checkbox</returns>
        public static MvcHtmlString BSDisabledCheckBoxFor<TModel, TProperty>(this HtmlHelper<TModel> html, Expression<Func<TModel, TProperty>> expression)
        {
            return html.EditorFor(expression, "BootstrapDisabledCheckbox");
        }

        public static bool IsAdministrator(this HtmlHelper html)
        {
            return html.ViewData.ContainsKey("IsAdministrator") && (bool)html.ViewData["IsAdministrator"];
        }

        public static bool IsExpired(this HtmlHelper html)
        {
            return html.ViewData.ContainsKey("IsExpired") && (bool)html.ViewData["IsExpired"];
        }

        /// <summary>
        /// Generates a url to the custom credential icon or default if it dne
        /// </summary>
        /// <param name="url">An extended Html UrlHelper class</param>
        /// <returns>string url</returns>
        public static MvcHtmlString CredentialIconUrl(this UrlHelper url)
        {
            return new MvcHtmlString(Vfs.GetFileEntry(Icon.CredentialIconPath(), false).RelativeUrl());
        }

        /// <summary>
        /// Generates a url to the custom group icon or default if it dne
        /// </summary>
        /// <param name="url">An extended Html UrlHelper class</param>
        /// <returns>string url</returns>
        public static MvcHtmlString GroupIconUrl(this UrlHelper url)
        {
            return new MvcHtmlString(Vfs.GetFileEntry(Icon.GroupIconPath(), false).RelativeUrl());
        }

        /// <summary>
        /// Returns string as encoded html string object.
        /// </summary>
        /// <param name="value">The value to encode</param>
        /// <returns>An html encoded value</returns>
        /// <example>
        /// @Model.MyTextString.ToHtmlString() 
        /// @MyEncodedString
        /// </example>
        public static HtmlString ToHtmlString(this string value)
        {
            return new HtmlString(value);
        }
        
        /// <summary>
        /// Returns a javascript expression encoded string
        /// </summary>
        /// <param name="resource">javascript expression to be encoded</param>
        /// <returns>javascript encoded string</returns>
        public static HtmlString ToJsHtmlString(this string resource)
        {
            return new HtmlString(HttpUtility.JavaScriptStringEncode(resource));
        }

    }
}
