namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// Role delete preview row that adds nothing to the base fields.
    /// </summary>
    public class BulkRolePreviewDelete : BulkPreviewBase
    {
    }
}
