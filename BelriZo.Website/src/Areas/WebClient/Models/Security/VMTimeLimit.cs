/*
 * Days and hours of a time limit, both nullable decimals so either can be absent, with localized
 * display labels.
 */
using System.ComponentModel.DataAnnotations;

using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models.Security
{
    public class VMTimeLimit
    {
        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Days")]
        public decimal? Days { get; set; }
        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Hours")]
        public decimal? Hours { get; set; }
    }
}
