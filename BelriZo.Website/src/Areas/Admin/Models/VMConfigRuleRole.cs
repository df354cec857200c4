/*
 * Role-based configuration rule for the grid. It maps ConfigRule to and from strings and nested
 * view models, with RoleId carried as a string.
 */
#region

using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

#endregion

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMConfigRuleRole
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "SortOrder")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// Required because ToBusinessObject calls RoleConfig.ToBusinessObject without a null
        /// check.
        /// </summary>
        [Required] public VMClientConfig RoleConfig { get; set; }

        [Required] public String RoleId { get; set; }
        public int DaysTillExpiry { get; set; }

        public VMConfigRuleRole()
        {
        }

        public VMConfigRuleRole(ConfigRule blObj)
        {
            Id = blObj.Id;
            SortOrder = blObj.SortOrder;
            RoleConfig = new VMClientConfig(blObj.ClientConfig);
            // A null RoleId becomes the empty-Guid string, so the Required check passes.
            // ToBusinessObject then parses it into Guid.Empty, not null; only a null or empty
            // string maps back to null.
            RoleId = blObj.RoleId == null ? Guid.Empty.ToString() : blObj.RoleId.ToString();
            DaysTillExpiry = blObj.DaysTillExpiry;
        }

        public ConfigRule ToBusinessObject()
        {
            return new ConfigRule
            {
                Id = Id,
                SortOrder = SortOrder,
                ClientConfig = RoleConfig.ToBusinessObject(),
                RoleId = !String.IsNullOrEmpty(RoleId) ? new Guid(RoleId) : (Guid?) null,
                DaysTillExpiry = DaysTillExpiry
            };
        }
    }
}
