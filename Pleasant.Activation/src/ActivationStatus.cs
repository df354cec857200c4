namespace Pleasant.Activation
{
    /// <summary>
    /// Unloaded must stay the default value: LoadActivationLease reads the store only while the
    /// status is Unloaded.
    /// </summary>
    public enum ActivationStatus
    {
        Unloaded,       // Initial state before checking
        Unlicensed,     // Lease not present
        Invalid,        // Lease present but unreadable
        Valid,          // Lease present and valid
        Expired,        // Lease present but expired
        Old             // Legacy registration key (read by 019); the manager itself never sets it
    }
}
