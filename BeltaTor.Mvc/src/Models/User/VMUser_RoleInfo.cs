/*
 * Role row for a user. FromModel loads the user's effective roles and maps each one with its
 * directory-qualified name. It then sets DirectRole on the roles that also appear among the user's
 * direct roles.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.User
{
    [ReadOnly(true)]
    public class VMUser_RoleInfo : VMBase<VMUser_RoleInfo, IRole>
    {
        private ModelMap IdMap;
        private ModelMap NameMap;

        public string Name { get; set; }

        public bool DirectRole { get; set; }

        public static IEnumerable<VMUser_RoleInfo> FromModel(IUser model)
        {
            var roles = model.GetEffectiveRoles<IRole>();
            var result = FromModel(roles).ToList();
            // A role held only indirectly, with no match by Id in DirectRoles, keeps DirectRole
            // false.
            result.ForEach(x => x.DirectRole = model.DirectRoles.Any(r => r.Id == x.Id));
            return result;
        }

        public VMUser_RoleInfo()
        {
            IdMap= ModelMap(m => m.Id);
            NameMap = ModelMap(m => m.DirectoryQualifiedName());
        }
    }
}
