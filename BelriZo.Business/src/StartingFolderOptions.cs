/*
 * Enumerates the folder a user can start in. Each member is displayed through a localized resource
 * key, and most keys carry a "StartingFolder" prefix; UserPreference is the exception.
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Business
{
    public enum StartingFolderOptions
    {
        /// <summary>
        /// Zero is the user-preference choice, so an unset value falls back to it.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources),
            Name = "UserPreference")]
        UserPreference = 0,

        [Display(ResourceType = typeof(BelriZo_Website_Resources),
            Name = "StartingFolderRoot")]
        Root = 1,

        [Display(ResourceType = typeof(BelriZo_Website_Resources),
            Name = "StartingFolderPrivateFolder")]
        PrivateFolder = 2,

        [Display(ResourceType = typeof(BelriZo_Website_Resources),
            Name = "StartingFolderUserFavourites")]
        UserFavourites = 3
    }
}
