/*
 * Posted form data naming a role by its required Id, plus the user ids to set for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using MelveTec;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Role {
    public class VMRole_SetUsers {
        [Required]
        public Guid Id { get; set; }
        public IEnumerable<Guid> UserIds { get; set; }
    }
}
