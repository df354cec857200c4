/*
 * Caches three static flags about the stored email settings, refreshed by Initialize or Update
 * through one repository read, and combines them to decide whether to highlight the email menu.
 */
using System.Web.Hosting;
using Pleasant;
using MelveTec;

namespace BelriZo.Business.Data
{
    public class CheckEmailSettings
    {
        public static bool EmailSettingsExist { get; private set; }
        public static bool EmailSettingsSavedToServer { get; private set; }
        public static bool EmailSettingsUpgradedRecently { get; private set; }

        public static void Initialize()
        {
            ReadEmailSettings();
        }

        public static void Update()
        {
            ReadEmailSettings();
        }

        private static void ReadEmailSettings()
        {
            using (var scope = new DataScope())
            {
                var settings = scope.Repository.SingleOrDefault<IEmailSettings>();
                // With no settings record, all three flags end up false.
                EmailSettingsExist = settings != null;
                EmailSettingsSavedToServer = ((settings != null) && settings.SavedToServer);
                EmailSettingsUpgradedRecently = ((settings != null) && settings.UpgradedRecently);
            }
        }

        public static bool HighlightEmailMenu()
        {
            // Before any read, every flag is false, so this returns true.
            return !EmailSettingsExist || !EmailSettingsSavedToServer || EmailSettingsUpgradedRecently;
        }
    }
}
