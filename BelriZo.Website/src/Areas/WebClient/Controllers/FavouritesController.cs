/*
 * Supplies the favourites view for the web client. GetFavouritesTree returns a fixed one-node tree
 * whose id is Guid.Empty. GetFavouritesList renders the CredentialListVirtualGroup view with TagId
 * Guid.Empty, the same value that CredentialListVirtualGroupGridController.Select uses to return
 * the user's favourites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Localization;
using BelriZo.Website.Areas.WebClient.Models;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
    [PermitAuthenticatedUsers]
    public class FavouritesController : Website.Controllers.BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly ISettingsBusinessLayer _settingsbl;

        public FavouritesController(IBelriZoBusinessLayer bl, ISettingsBusinessLayer settingsBusinessLayer)
        {
            this._bl = bl;
            this._settingsbl = settingsBusinessLayer;
        }

        /// <summary>
        /// The id argument is not read, so every call returns the same single root node.
        /// </summary>
        public ActionResult GetFavouritesTree(Guid? id)
        {
            var result = new List<object>();

            // The node has no children and uses Guid.Empty as its id, the same value used for
            // favourites elsewhere.
            result.Add(new
                {
                    id = Guid.Empty,
                    Name = "Favourites",
                    hasChildren = false,
                    spriteCssClass = "k-icon favourites-group",
                    dropClass = "k-insert-top"
                });

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Builds the favourites group model with its localized name, the custom fields of the
        /// user's favourites and the favourites switch.
        /// </summary>
        public ActionResult GetFavouritesList()
        {
            var ctx = Context;

            try
            {
                // Favourites are enabled only when the AdvancedFolders feature is active and the
                // advanced folder settings have EnableUserFavourites set.
                var model = new VMCredentialVirtualGroup {
                    Name = BelriZo_Website_Resources.Favourites,
                    TagId = Guid.Empty,
                    CustomFields = _bl.GetCustomFieldsByUserFavourite(ctx).ToArray(),
                    EnableFavourites = PasswordServerActivation.HasFeature(PasswordServerActivation.AdvancedFolders) && _settingsbl.ReadUserAdvancedFolderSettingsNoUser(null).EnableUserFavourites
                };

                return View("CredentialListVirtualGroup", model);
            }
            catch (BLFaultException e)
            {
                // Business-layer faults come back as JSON with errors and exception fields instead
                // of the view; other exception types are not caught here.
                return Json(
                    new
                    {
                        errors = "Error: " + e.Message,
                        exception = e.Message
                    });
            }
        }
    }
}
