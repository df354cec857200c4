namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// Role sync preview row; SyncRoles.Preview fills only the base fields.
    /// </summary>
    public class BulkRolePreviewSync : BulkPreviewBase
    {
    }
}
