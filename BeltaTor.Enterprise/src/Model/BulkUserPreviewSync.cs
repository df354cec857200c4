namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// User sync preview row that adds nothing to the base fields.
    /// </summary>
    public class BulkUserPreviewSync : BulkPreviewBase
    {
    }
}
