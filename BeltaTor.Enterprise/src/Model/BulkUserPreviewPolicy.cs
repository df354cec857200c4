namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// User preview row that adds a policy name to the base fields.
    /// </summary>
    public class BulkUserPreviewPolicy : BulkPreviewBase
    {
        public string PolicyName { get; set; }
    }
}
