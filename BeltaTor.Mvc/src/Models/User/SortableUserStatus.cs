namespace BeltaTor.Mvc.Models.User
{
    /// <summary>
    /// An ordered status that users are sorted by in the user management screen given no sort order.
    /// </summary>
    public enum SortableUserStatus
    {
        /// <summary>
        /// Declaration order is the sort order, from Disconnected (0) to Enabled (4). Reordering or
        /// inserting members changes the default listing.
        /// </summary>
        Disconnected,
        Disabled,
        LockedOut,
        Unconfirmed,
        Enabled
    }
}
