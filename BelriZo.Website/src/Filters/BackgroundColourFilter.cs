/*
 * Adds the web interface background colour to the ViewData of each view result it runs on, so
 * views can read it under BackgroundColourKey.
 */
using BelriZo.Business;
using BelriZo.Business.Data;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace BelriZo.Website.Filters
{
    public class BackgroundColourFilter : ActionFilterAttribute
    {
        private ISettingsBusinessLayer _settingsBusinessLayer;
        public BackgroundColourFilter(ISettingsBusinessLayer settingsBusinessLayer)
        {
            this._settingsBusinessLayer = settingsBusinessLayer;
        }

        public static string BackgroundColourKey = "BackgroundColour";

        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            var result = filterContext.Result as ViewResult;

            // Redirects, JSON and file results carry no view data to fill and are passed over.
            if (result == null)
            {
                return;
            }

            // "standard" is used unless the Branding feature is activated. With that feature, the
            // colour stored in the settings record read without a user applies instead.
            var colour = "standard";
            if (PasswordServerActivation.HasFeature(PasswordServerActivation.Branding))
            {
                var userSettings = _settingsBusinessLayer.ReadUserSettingsNoUser(null);
                colour = userSettings.WebInterfaceBackgroundColor;
            }

            result.ViewData[BackgroundColourKey] = colour;

            base.OnActionExecuted(filterContext);
        }
    }
}
