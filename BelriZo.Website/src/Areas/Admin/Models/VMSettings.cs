/*
 * Moves eight user-interface settings between a UserSettings object and an editable form model.
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMSettings
    {
        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "ShowSuggestionImproveButtonMessage")]
        public bool Suggest { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "MakeHomePageLinksClickable")]
        public bool ClickableLinks { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "WarnExternalLinks")]
        public bool WarnLinks { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "HideClientDownloadTab")]
        public bool NoClientTab { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "HideProxyServerTab")]
        public bool NoProxyTab { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "LanguageLock")]
        public string LockLanguage { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "UserAlertThreshold")]
        public int UserAlertThreshold { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "ResetUserAlertThreshold")]
        public int ResetUserAlertThreshold { get; set; }

        /// <summary>
        /// The MVC default model binder needs a parameterless constructor.
        /// </summary>
        public VMSettings()
        {
        }

        /// <summary>
        /// Chaining to this() adds nothing, since the parameterless constructor is empty. Every
        /// value is copied as is, including a null LockLanguage.
        /// </summary>
        public VMSettings(UserSettings blObj) : this()
        {
            Suggest = blObj.Suggest;
            ClickableLinks = blObj.ClickableLinks;
            WarnLinks = blObj.WarnLinks;
            NoClientTab = blObj.NoClientTab;
            NoProxyTab = blObj.NoProxyTab;
            LockLanguage = blObj.LockLanguage;
            UserAlertThreshold = blObj.UserAlertThreshold;
            ResetUserAlertThreshold = blObj.ResetUserAlertThreshold;
        }

        /// <summary>
        /// Writes the same eight values onto the caller's existing UserSettings instead of creating
        /// a new one, so members not listed here keep their values. A new setting must be added
        /// both here and in the copying constructor, or it will not round-trip.
        /// </summary>
        public void UpdateSettings(UserSettings settings)
        {
            settings.Suggest = Suggest;
            settings.ClickableLinks = ClickableLinks;
            settings.WarnLinks = WarnLinks;
            settings.NoClientTab = NoClientTab;
            settings.NoProxyTab = NoProxyTab;
            settings.LockLanguage = LockLanguage;
            settings.UserAlertThreshold = UserAlertThreshold;
            settings.ResetUserAlertThreshold = ResetUserAlertThreshold;
        }
    }
}
