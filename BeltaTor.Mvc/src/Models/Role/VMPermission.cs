/*
 * Flattens permission groups into one read-only view model per permission, each carrying its
 * group's categories.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BeltaTor.Mvc.Models.Role
{
    [ReadOnly(true)]
    public class VMPermission
    {
        public string Identifier { get; set; }
        public string Name { get; set; }
        public IEnumerable<string> Categories { get; set; }

        /// <summary>
        /// Deferred by yield: groups are read only when enumerated, and a permission listed in two
        /// groups yields two entries.
        /// </summary>
        public static IEnumerable<VMPermission> FromModel(IEnumerable<PermissionGroup> permissions)
        {
            foreach (var group in permissions)
            {
                foreach (var permission in group.Permissions)
                {
                    yield return new VMPermission
                    {
                        Identifier = permission.Identifier
                        , Name = permission.Name
                        , Categories = group.Categories
                    };
                }
            }
        }
    }
}
