/*
 * Role preview row that adds a sequence of permission previews to the base fields.
 */
using System.Collections.Generic;
using Pleasant.Authorization;
using BeltaTor.Model;

namespace BeltaTor.Enterprise.Model
{
    public class BulkRolePreviewPermissions : BulkPreviewBase
    {
        public IEnumerable<PermissionPreview> Permissions { get; set; }
    }
}
