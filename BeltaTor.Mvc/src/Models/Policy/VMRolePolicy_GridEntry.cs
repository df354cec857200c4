/*
 * Read-only grid row for a role and the policy assigned to it, with each property filled from the
 * role through its ModelMap field.
 */
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace BeltaTor.Mvc.Models.Policy
{
    [ReadOnly(true)]
    public class VMRolePolicy_GridEntry : VMBase<VMRolePolicy_GridEntry, IRole>
    {
        private ModelMap IdMap =
            ModelMap(m => m.Id);

        private ModelMap NameMap =
            ModelMap(m => m.Name);

        [Display(Name = "Role", ResourceType=typeof(BeltaTor_Mvc_Resources))]
        public string Name { get; set; }

        /// <summary>
        /// PolicyId and the Policy column both come from the role's assigned policy, and the Policy
        /// column shows that policy's name rather than the object.
        /// </summary>
        private ModelMap PolicyIdMap =
            ModelMap(m => m.Policy.Id);

        public Guid PolicyId { get; set; }

        private ModelMap PolicyMap =
            ModelMap(m => m.Policy.Name);

        [Display(Name="Name", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string Policy { get; set; }

        private ModelMap PriorityMap =
            ModelMap(m => m.PolicyPriority);

        [Display(Name="Priority", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public int Priority { get; set; }
    }
}
