/*
 * View model for a single IP filter rule. The rule's action is converted between its business form
 * and a string with IpFilteringActionHelper.Convert, and the range text is copied unchanged.
 * IpRange is checked by IpRangeValidation during validation, and IsValid runs the same helper
 * check on demand.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using MelveTec;
using BelriZo.Business.Policies;
using BelriZo.Business;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.Users.Models
{
    public class VMIpFilterPolicy
    {
        /// <summary>
        /// Leaves Id as Guid.Empty and Action and IpRange null.
        /// </summary>
        public VMIpFilterPolicy()
        {
        }

        public VMIpFilterPolicy(IpFilterPolicy model)
        {
            Id = model.Id;
            Action = IpFilteringActionHelper.Convert(model.Action);
            IpRange = model.IpRange;
        }

        public Guid Id { get; set; }


        [Required]
        [Display(ResourceType=typeof(BelriZo_Website_Resources), Name = "Action")]
        public String Action { get; set; }

        [IpRangeValidation]
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ClientIPRange")]
        public String IpRange { get; set; }

        public bool IsValid { get { return IpAddressInputHelper.IsInputValid(IpRange); } }

        public IpFilterPolicy ToBusinessObject()
        {
            return new IpFilterPolicy
            {
                Id = Id,
                Action = IpFilteringActionHelper.Convert(Action),
                IpRange = IpRange,
            };
       } 
    }
}
