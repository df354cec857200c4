namespace BeltaTor.Enterprise.Model
{
    using System.Collections.Generic;

    using Pleasant.Authorization;
    using BeltaTor.Model;

    /// <summary>
    /// User preview row that adds previews of roles and of permissions alongside the base id, name,
    /// status and warning.
    /// </summary>
    public class BulkUserPreviewRoles : BulkPreviewBase
    {
        public IEnumerable<ObjectPreview> Roles { get; set; }
        
        public IEnumerable<PermissionPreview> Permissions { get; set; }
    }
}
