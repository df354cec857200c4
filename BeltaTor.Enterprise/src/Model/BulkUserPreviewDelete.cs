namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// User delete preview row that adds nothing to the base fields.
    /// </summary>
    public class BulkUserPreviewDelete : BulkPreviewBase
    {
    }
}
