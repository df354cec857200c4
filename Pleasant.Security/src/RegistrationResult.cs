namespace Pleasant.Security
{
    /// <summary>
    /// Represents the possible values that can be returned by RegisterKey method
    /// </summary>
    public enum RegistrationResult
    {
        /// <summary>
        /// The key did not pass registration checks.
        /// </summary>
        NotRegistered,
        /// <summary>
        /// The key has reached the expiry date limit.
        /// </summary>
        RegistrationExpired,
        /// <summary>
        /// The key has expired based on whole key expiry date.
        /// </summary>
        RegistrationKeyExpired,
        /// <summary>
        /// The key is invalid for the supplied certificate.
        /// </summary>
        InvalidKey,
        /// <summary>
        /// The key is valid but could not be saved.
        /// </summary>
        UnableToSaveKey,
        /// <summary>
        /// The key passed registration checks OK and was saved as a trusted entitlement.
        /// </summary>
        Registered
    }
}
