/*
 * View model for the default configuration rule, converted both ways with the business ConfigRule.
 * FromBusinessObject copies the id and expiry days and wraps the client config in a
 * VMClientConfig; ToBusinessObject rebuilds a ConfigRule from those same fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Pleasant.Web.Mvc.ViewModel;
using BelriZo.Business;
using BelriZo.Business.BackupRestore;
using BelriZo.Business.Data;
using ConfigRule = BelriZo.Business.ConfigRule;
using Pleasant.Processing;
using BelriZo.Localization;
using Lang = BelriZo.Localization.BelriZo_Website_Resources;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMConfigRuleDefault
    {
        public Guid Id { get; set; }
        [Display(ResourceType=typeof(Lang), Name="ConfigFile")]
        public VMClientConfig DefaultConfig { get; set; }
        [Display(ResourceType=typeof(Lang), Name="ClientConfigCacheExpiry"), Required]
        public int DaysTillOfflineExpiry { get; set; }

        public static VMConfigRuleDefault FromBusinessObject(ConfigRule blObj)
        {
            return new VMConfigRuleDefault()
            {
                Id = blObj.Id,
                DefaultConfig = new VMClientConfig(blObj.ClientConfig),
                DaysTillOfflineExpiry = blObj.DaysTillExpiry
            };
        }

        /// <summary>
        /// DefaultConfig must be set before this call because it is dereferenced. SortOrder on the
        /// result is always null, whatever the loaded rule held.
        /// </summary>
        public ConfigRule ToBusinessObject()
        {
            return new ConfigRule()
            {
                Id = Id,
                SortOrder = null,
                ClientConfig = DefaultConfig.ToBusinessObject(),
                DaysTillExpiry = DaysTillOfflineExpiry
            };
        }
    }
}
