/*
 * AvailablePermissions lists every permission from all registered IPermissionList services,
 * ordered by category path, with Selected defaulting to false. The posted form returns the same
 * entries with Selected flags, which GetSelectedPermissions reduces to identifier strings.
 * VMRole_PermissionSelected maps a Permission's identifier, name, description and category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Web.Mvc.ViewModel;
using BeltaTor.Model;

namespace BeltaTor.Mvc.Models.Role
{
    public class VMRole_SetPermissions
    {
        [Required]
        public Guid Id { get; set; }

        public IEnumerable<VMRole_PermissionSelected> Permissions { get; set; }

        public static VMRole_SetPermissions AvailablePermissions()
        {
            using (new DataScope(RepoSource.Inherit<IRole>()))
            {
                var selected = VMRole_PermissionSelected.FromModel(DependencyResolver.Current.GetServices<IPermissionList>().SelectMany(x => x)).ToList();

                // maxLevel is the deepest category path. For example, categories [A] and [A,B,C]
                // give 3, so ThenBy keys are added for levels 1 and 2. A missing level yields
                // null, which sorts a shorter path before a longer one sharing its prefix.
                var maxLevel = selected.Max(x => x.Category.Count());
                var sortedSelected = selected.OrderBy(x => x.Category.ElementAtOrDefault(0));
                for (int i = 1; i < maxLevel; i++)
                {
                    // Copying i gives each ThenBy lambda its own level. The keys run later at
                    // ToList, so capturing i directly would make every key read the final value.
                    int myVar = i;
                    sortedSelected = sortedSelected.ThenBy(x => x.Category.ElementAtOrDefault(myVar));
                }
                return new VMRole_SetPermissions
                {
                    Id = Guid.Empty,
                    Permissions = sortedSelected.ToList()
                };
            }
        }

        public IEnumerable<string> GetSelectedPermissions()
        {
            // Returns the Ids of entries posted with Selected true, as a materialized list.
            return Permissions.Where(x => x.Selected).Select(x => x.Id).ToList();
        }
    }

    public class VMRole_PermissionSelected : VMBaseGeneric<VMRole_PermissionSelected, Pleasant.Authorization.Permission, string>
    {
        private ModelMap IdMap;

        private ModelMap NameMap;

        private ModelMap DescriptionMap;

        private ModelMap CategoryMap;

        /// <summary>
        /// Returns false unconditionally, so these entries never count as existing models.
        /// </summary>
        protected override bool ModelExists()
        {
            return false;
        }

        [ReadOnly(true)]
        public string Name { get; set; }

        [ReadOnly(true)]
        public string Description { get; set; }

        [ReadOnly(true)]
        public IEnumerable<string> Category { get; set; }

        public VMRole_PermissionSelected() : base(false)
        {
            IdMap = ModelMap(m => m.Identifier);
            NameMap = ModelMap(m => m.Name);
            DescriptionMap = ModelMap(m => m.Description);
            // A null category becomes an empty sequence, so Count and ElementAtOrDefault in
            // AvailablePermissions can run over every entry.
            CategoryMap = ModelMap(m => m.Category ?? Enumerable.Empty<string>());
        }

        public bool Selected { get; set; }
    }
}
