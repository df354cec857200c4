/*
 * Shapes one row of the role report from an IUser through VMBase. The row holds the user's login
 * name, display name, email, enabled flag and a role string, each captioned from the localized
 * resources.
 */
using BelriZo.Business.Data;
using BelriZo.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMRoleReport : VMBase<VMRoleReport, IUser>
    {
        public VMRoleReport()
            : base(true)
        {
        }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Username")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "DisplayName")]
        public string DisplayName { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Email")]
        public string Email { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// Role is a single display string, not a list of the user's roles.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Role")]
        public string Role { get; set; }
    }
}
