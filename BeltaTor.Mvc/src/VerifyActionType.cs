namespace BeltaTor.Mvc
{
    /// <summary>
    /// The type of flow to use for unverified email addresses or phone numbers.
    /// </summary>
    public enum VerifyActionType
    {
        /// <summary>
        /// Do not enable this action.
        /// </summary>
        Disabled,

        /// <summary>
        /// Enable this action, but leave it as an option.
        /// </summary>
        Enabled,

        /// <summary>
        /// Failing this action prevents authentication from succeeding.
        /// </summary>
        Required
    }
}
