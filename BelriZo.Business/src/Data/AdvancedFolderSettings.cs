/*
 * Works out, when constructed, whether favourites are on and which folder a user starts in,
 * reading the settings and the user record inside one DataScope. Without the AdvancedFolders
 * feature, every folder value is Root and favourites are off. With it, a system setting other than
 * UserPreference overrides the user's own choice.
 */
using System;
using System.Linq;
using MelveTec;

namespace BelriZo.Business.Data
{
    public class AdvancedFolderSettings
    {
        /// <summary>
        /// Evaluated on each read rather than stored, so it reflects the activation state at that
        /// moment.
        /// </summary>
        public bool HasFeature => PasswordServerActivation.HasFeature(PasswordServerActivation.AdvancedFolders);

        public bool EnableFavourites { get; set; }

        public StartingFolderOptions SystemStartingFolder { get; set; }

        public StartingFolderOptions UserStartingFolder { get; set; }

        public StartingFolderOptions StartingFolder { get; set; }

        /// <summary>
        /// Any system value other than UserPreference forces every user onto that folder.
        /// </summary>
        public bool StartingFolderLocked => SystemStartingFolder != StartingFolderOptions.UserPreference;

        /// <summary>
        /// The id is looked up first as an IUser, then as an IResetUser. If neither exists, the
        /// user preference falls back to Root.
        /// </summary>
        public AdvancedFolderSettings(Guid userId)
        {
            using (var scope = new DataScope())
            {
                if (HasFeature)
                {
                    var enableFavouritesSetting = scope.Repository.Linq<ISetting>().FirstOrDefault(s => s.Key == "EnableUserFavourites");
                    // A missing or empty setting gives false. Any other value goes to bool.Parse,
                    // which throws on text that is not true or false.
                    EnableFavourites = HasFeature && !string.IsNullOrEmpty(enableFavouritesSetting?.Value) && bool.Parse(enableFavouritesSetting.Value);

                    var systemStartingFolderSetting = scope.Repository.Linq<ISetting>().FirstOrDefault(s => s.Key == "SystemStartingFolder");
                    // An empty setting defaults to UserPreference; the parse ignores case but throws
                    // on an unknown name.
                    SystemStartingFolder = string.IsNullOrEmpty(systemStartingFolderSetting?.Value) ? StartingFolderOptions.UserPreference : (StartingFolderOptions)Enum.Parse(typeof(StartingFolderOptions), systemStartingFolderSetting.Value, true);

                    var user = scope.Repository.SingleOrDefault<IUser>(userId);
                    // Reset users are queried only when no regular user matches the id.
                    var resetUser = user == null ? scope.Repository.SingleOrDefault<IResetUser>(userId) : null;
                    var userStartingFolder = user != null ? user.UserPreferences?.StartingFolder : resetUser?.UserPreferences?.StartingFolder;
                    // A null result, from no record or no preferences, becomes Root.
                    UserStartingFolder = userStartingFolder.GetValueOrDefault(StartingFolderOptions.Root);
                    // A favourites start with favourites disabled, or UserPreference, falls back to Root.
                    // Example: UserFavourites with EnableFavourites false gives Root.
                    UserStartingFolder = ((UserStartingFolder == StartingFolderOptions.UserFavourites && !EnableFavourites) || UserStartingFolder == StartingFolderOptions.UserPreference) ? StartingFolderOptions.Root : UserStartingFolder;

                    // Example: a system value of Root locks the start to Root whatever the user
                    // chose. A system value of UserPreference, with the user on UserFavourites and
                    // favourites enabled, gives UserFavourites.
                    StartingFolder = StartingFolderLocked ? SystemStartingFolder : UserStartingFolder;
                }
                else
                {
                    EnableFavourites = HasFeature;
                    SystemStartingFolder = StartingFolderOptions.Root;
                    UserStartingFolder = StartingFolderOptions.Root;
                    StartingFolder = StartingFolderOptions.Root;
                }
            }
        }
    }
}
