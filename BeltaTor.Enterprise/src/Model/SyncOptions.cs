namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// Two flags used as the options of the user sync events.
    /// </summary>
    public class SyncOptions
    {
        public bool SyncFields { get; set; }

        public bool SyncGroups { get; set; }
    }
}
