namespace BeltaTor.Enterprise.Model
{
    using System.Collections.Generic;

    using BeltaTor.Model;

    /// <summary>
    /// Role preview row that adds a sequence of user previews to the base.
    /// </summary>
    public class BulkRolePreviewUsers : BulkPreviewBase
    {
        public IEnumerable<ObjectPreview> Users { get; set; }
    }
}
