/*
 * Object preview for a permission that also lists category strings. Build copies the permission's
 * name and takes the change type, direct flag and categories from its arguments, giving a fully
 * filled new instance.
 */
using Pleasant.Authorization;
using System.Collections.Generic;

namespace BeltaTor.Enterprise.Model
{
    public class PermissionPreview : ObjectPreview
    {
        public IEnumerable<string> Categories { get; set; }

        internal static PermissionPreview Build(Permission permission, PreviewChangeType changeType, bool direct,
            IEnumerable<string> categories)
        {
            return new PermissionPreview
            {
                Name = permission.Name,
                Direct = direct,
                Change = changeType,
                Categories = categories,
            };
        }
    }
}
