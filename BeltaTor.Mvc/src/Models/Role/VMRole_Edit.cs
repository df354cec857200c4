/*
 * Edit form for a role's required, localized-label name, with the role Id mapped to tie the form
 * to its role.
 */
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.Role
{
    public class VMRole_Edit : VMBase<VMRole_Edit, IRole>
    {
        public VMRole_Edit()
            : base(true) { }

        private ModelMap IdMap =
            ModelMap(m => m.Id);

        private ModelMap NameMap =
            ModelMap(m => m.Name);

        [Required]
        [Display(Name = "Name", ResourceType=typeof(BeltaTor_Mvc_Resources))]
        public string Name { get; set; }
    }
}
