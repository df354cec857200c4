/*
 * Adds a string grid column whose bound member is chosen by name at run time, not by a lambda.
 */
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using BelriZo.Website.Areas.WebClient.Models;
using System.Linq.Expressions;

namespace BelriZo.Website
{
    public static class KendoExtensions
    {
        public static GridBoundColumnBuilder<TModel> DynamicBound<TModel>(this GridColumnFactory<TModel> self,
            string name)
            where TModel : VMCredentialsList_Credential
        {
            // The column is built on the Name expression, then its Member is replaced with the
            // requested name.
            var result = new GridBoundColumn<TModel, string>(self.Container, x => x.Name);
            result.Member = name;
            self.Container.Columns.Add(result);
            return new GridBoundColumnBuilder<TModel>(result, new System.Web.Mvc.ViewContext(),
                new UrlGenerator());
        }
    }
}
