/*
 * Form model for assigning a policy and a priority to a role.
 */
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace BeltaTor.Mvc.Models.Policy
{
    public class VMRolePolicy_Set : VMBase<VMRolePolicy_Set, IRole>
    {
        public VMRolePolicy_Set()
            : base(false) { }

        private ModelMap IdMap =
            ModelMap(m => m.Id);

        /// <summary>
        /// Unlike the grid row, Policy holds only the policy's Guid, which ModelMapId maps to an
        /// IUserPolicy.
        /// </summary>
        private ModelMap PolicyMap =
            ModelMapId<IUserPolicy>(m => m.Policy);

        [Required]
        public Guid Policy { get; set; }

        private ModelMap PriorityMap =
            ModelMap(m => m.PolicyPriority);

        public int Priority { get; set; }
    }
}
