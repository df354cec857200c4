/*
 * User-based counterpart of VMConfigRuleRole. It carries UserId instead of RoleId and has no sort
 * order.
 */
#region

using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Localization;

#endregion

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMConfigRuleUser
    {
        public Guid Id { get; set; }

        [Required] public VMClientConfig UserConfig { get; set; }

        [Required] public String UserId { get; set; }
        public int DaysTillExpiry { get; set; }

        public VMConfigRuleUser()
        {
        }

        public VMConfigRuleUser(ConfigRule blObj)
        {
            Id = blObj.Id;
            UserConfig = new VMClientConfig(blObj.ClientConfig);
            // A null UserId is shown as the empty-Guid string and round-trips as Guid.Empty, not
            // null.
            UserId = blObj.UserId == null ? Guid.Empty.ToString() : blObj.UserId.ToString();
            DaysTillExpiry = blObj.DaysTillExpiry;
        }

        public ConfigRule ToBusinessObject()
        {
            return new ConfigRule
            {
                Id = Id,
                SortOrder = null,
                ClientConfig = UserConfig.ToBusinessObject(),
                UserId = !String.IsNullOrEmpty(UserId) ? new Guid(UserId) : (Guid?) null,
                DaysTillExpiry = DaysTillExpiry
            };
        }
    }
}
