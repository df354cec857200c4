/*
 * Account edit view model that adds language and starting-folder preferences to the base account
 * form. RefreshFlags loads AdvancedFolderSettings for the user, and LoadFromModel and SaveToModel
 * both read those settings, so RefreshFlags must run before them. Loading applies any language
 * lock stored in settings. Saving writes the preferences, creating the preferences object when the
 * user has none, and saves it in its own DataScope.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Business.Localization;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Models.Account;

namespace BelriZo.Website.Models
{
    public class VMAccount_Edit_BelriZo : VMAccount_Edit<IUser, VMAccount_Edit_BelriZo>, ILanguageModel
    {
        public string Language { get; set; }
        public StartingFolderOptions StartingFolder { get; set; }

        public IEnumerable<SelectListItem> SupportedLanguages
        {
            get { return LocalizationHelper.SupportedLanguages.Select(sl => new SelectListItem { Text = sl.Value, Value = sl.Key }); }
        }

        [ReadOnly(true)]
        public AdvancedFolderSettings AdvancedFolderSettings { get; private set; }

        protected override void RefreshFlags(IIdentityMvcOperationContext context, IUser model)
        {
            AdvancedFolderSettings = new AdvancedFolderSettings(model.Id);
        }

        protected override void LoadFromModel(IUser model, bool displayFieldsOnly)
        {
            base.LoadFromModel(model, displayFieldsOnly);

            if (!displayFieldsOnly)
            {
                // A missing or empty stored language is shown as "autodetect".
                Language = string.IsNullOrEmpty(model.UserPreferences?.Language)
                               ? "autodetect"
                               : model.UserPreferences.Language;


                // If we have a language lock, FORCE to that language.
                using (var scope = new MelveTec.DataScope())
                {
                    var enforcedCultureSetting = scope.Repository.Linq<ISetting>().FirstOrDefault(s => s.Key == "LockLanguageCode");

                    // A missing LockLanguageCode setting or a null value counts as "auto", meaning
                    // no lock. Any other value, for example "fr", replaces the user's own
                    // language.
                    var enforcedCulture = enforcedCultureSetting?.Value;
                    if (enforcedCulture == null)
                    {
                        enforcedCulture = "auto";
                    }

                    if (enforcedCulture != "auto")
                    {
                        Language = enforcedCulture;
                    }
                }

                // Reads from AdvancedFolderSettings, which RefreshFlags must already have set.
                StartingFolder = AdvancedFolderSettings.StartingFolder;
            }
        }

        public override void SaveToModel(IIdentityMvcOperationContext context, IUser model)
        {
            base.SaveToModel(context, model);

            using (var scope = new MelveTec.DataScope())
            {
                IUser user = model;

                // Add a preference object if necessary.
                if (user.UserPreferences == null)
                {
                    user.UserPreferences = scope.Repository.New<IUserPreferences>();
                }

                // An empty Language leaves the stored preference unchanged.
                if (!string.IsNullOrEmpty(Language))
                {
                    user.UserPreferences.Language = Language;
                }

                // When the starting folder is locked, the user's stored folder is kept and the
                // submitted value is ignored.
                if (!AdvancedFolderSettings.StartingFolderLocked)
                {
                    user.UserPreferences.StartingFolder = this.StartingFolder;
                }

                // Only the preferences object is saved in this scope.
                scope.Repository.Save(user.UserPreferences);
            }
        }
    }
}
