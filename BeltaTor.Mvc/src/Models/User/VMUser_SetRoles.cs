/*
 * View models for choosing a user's roles. VMUser_RoleSelected pairs a role's id and name with a
 * selection flag. AvailableRoles lists every role that has no directory, sorted by name, with Id
 * left as Guid.Empty and nothing selected. GetSelectedRoles turns the posted flags back into a
 * role query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using MelveTec;
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.User
{
    public class VMUser_RoleSelected : VMBase<VMUser_RoleSelected, IRole>
    {
        private ModelMap IdMap;
        private ModelMap NameMap;

        /// <summary>
        /// Read-only because it's UI selectible, and not used for updates.
        /// </summary>
        [ReadOnly(true)]
        public string Name { get; set; }

        public bool Selected { get; set; }

        public VMUser_RoleSelected()
        {
            IdMap = ModelMap(m => m.Id);
            NameMap = ModelMap(m => m.Name);
        }
    }

    public class VMUser_SetRoles
    {
        [Required]
        public Guid Id { get; set; }

        public IEnumerable<VMUser_RoleSelected> Roles { get; set; }

        public static VMUser_SetRoles AvailableRoles()
        {
            // ToList runs before the scope is disposed, so the roles are read while the repository
            // is still open.
            using (DataScope scope = new DataScope(RepoSource.Inherit<IRole>()))
            {
                return new VMUser_SetRoles
                {
                    Id = Guid.Empty,
                    Roles = VMUser_RoleSelected.FromModel(scope.Repository.Linq<IRole>().Where(x => x.Directory == null).OrderBy(x => x.Name)).ToList()
                };
            }
        }

        public IEnumerable<IRole> GetSelectedRoles(DataRepository repo)
        {
            // The selected ids are copied into a list so the query filters with Contains over
            // plain Guids; when nothing is selected, the query returns no roles. Roles must be
            // non-null here.
            var selectedRoles = Roles.Where(x => x.Selected).Select(x => x.Id).ToList();
            return repo.Linq<IRole>().Where(x => selectedRoles.Contains(x.Id));
        }
    }
}
