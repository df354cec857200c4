namespace BelriZo.Business
{
    /// <summary>
    /// The NoUser variants skip the current user and auditing, for pages shown before sign-in.
    /// </summary>
    public interface ISettingsBusinessLayer
    {
        /// <summary>
        /// Read user settings
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        UserSettings ReadUserSettings(BelriZoDataContext dataContext);

        /// <summary>
        /// Read user settings in public context (no current user or auditing)
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        UserSettings ReadUserSettingsNoUser(BelriZoDataContext dataContext);

        /// <summary>
        /// Update user settings
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userSettings"></param>
        void UpdateUserSettings(BelriZoDataContext dataContext, UserSettings userSettings);

        /// <summary>
        /// Update user settings in public context (no current user or auditing)
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="userSettings"></param>
        void UpdateUserSettingsNoUser(BelriZoDataContext dataContext, UserSettings userSettings);

        /// <summary>
        /// Update the proxy settings (proxy domain, SSH port and server key, RDP address) in public context
        /// </summary>
        void UpdateUserProxySettingsNoUser(IBelriZoOperationContext context, UserSettings userSettings);
    }
}
