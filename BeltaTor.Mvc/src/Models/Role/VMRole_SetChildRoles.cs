/*
 * Form model naming a role by Id and the Guids of the roles to set as its children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.Role
{
    public class VMRole_SetChildRoles
    {
        [Required]
        public Guid Id { get; set; }
        public IEnumerable<Guid> ChildRoles { get; set; }
    }
}
