namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// User preview row with two extra statuses, one for the user and one for password expiry.
    /// </summary>
    public class BulkUserPreviewModify : BulkPreviewBase
    {
        public BulkPropertyEnum UserStatus { get; set; }
        
        public BulkPropertyEnum PasswordExpiryStatus { get; set; }
    }
}
