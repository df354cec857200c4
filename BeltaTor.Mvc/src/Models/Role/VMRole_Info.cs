/*
 * Builds read-only role lists that flag which roles are assigned directly. FromModel(IUser)
 * returns VMUser_RoleInfo rows for a user's effective roles, while FromParent returns VMRole_Info
 * rows for the roles gathered from a role's ChildRoles.
 */
using Pleasant.Extensions;
using BeltaTor.Model;
using BeltaTor.Mvc.Models.User;
using Pleasant.Web.Mvc.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace BeltaTor.Mvc.Models.Role
{
    [ReadOnly(true)]
    public class VMRole_Info : VMBase<VMRole_Info, IRole>
    {
        public string Name { get; set; }

        public bool DirectRole { get; set; }

        public VMRole_Info()
            : base(true) { }

        private ModelMap IdMap =
            ModelMap(m => m.Id);

        /// <summary>
        /// Name shows the directory-qualified form of the role name.
        /// </summary>
        private ModelMap NameMap =
            ModelMap(m => m.DirectoryQualifiedName());

        public static IEnumerable<VMUser_RoleInfo> FromModel(IUser model)
        {
            var roles = model.GetEffectiveRoles<IRole>();
            var models = VMUser_RoleInfo.FromModel(roles).ToList();

            // A row is marked direct only if its Id matches one of the user's DirectRoles; other
            // rows come only from GetEffectiveRoles.
            models.ForEach(x => 
                x.DirectRole = model.DirectRoles.Any(r => r.Id == x.Id));

            return models;
        }

        public static IEnumerable<VMRole_Info> FromParent(IRole role)
        {
            var roles = role.ChildRoles.SelectManyRecursiveCyclic(x => x.ChildRoles);
            var models = FromModel(roles).ToList();

            // Only roles listed in the parent's own ChildRoles get DirectRole true.
            models.ForEach(x =>
                x.DirectRole = role.ChildRoles.Any(r => r.Id == x.Id));

            return models;
        }
    }
}
