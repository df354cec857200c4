/*
 * View model for one e-mail recipient and its notification choices, mapped to IEmailDetails
 * through the ModelMap fields of VMBase. Each private map links a view property to the model
 * property of the same meaning. A new instance turns on all three notification kinds and sets four
 * emails per year.
 */
using BelriZo.Business.Data;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Lang = BelriZo.Localization.BelriZo_Website_Resources;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMEmailDetails : VMBase<VMEmailDetails, IEmailDetails>
    {
        private ModelMap IdMap = ModelMap((IEmailDetails m) => m.Id);

        [Display(Name = "EmailAddress", ResourceType = typeof(Lang))]
        public string EmailAddress { get; set; }

        private ModelMap EmailAddressMap = ModelMap((IEmailDetails m) => m.EmailAddress);

        [Display(Name = "SecurityAlerts", ResourceType = typeof(Lang))]
        public bool SecurityAlertsEmail { get; set; } = true;

        private ModelMap SecurityAlertsEmailMap = ModelMap((IEmailDetails m) => m.SecurityAlertsEmail);

        [Display(Name = "MajorVersions", ResourceType = typeof(Lang))]
        public bool MajorVersionsEmail { get; set; } = true;

        private ModelMap MajorVersionsEmailMap = ModelMap((IEmailDetails m) => m.MajorVersionsEmail);

        [Display(Name = "MinorVersions", ResourceType = typeof(Lang))]
        public bool MinorVersionsEmail { get; set; } = true;

        private ModelMap MinorVersionsEmailMap = ModelMap((IEmailDetails m) => m.MinorVersionsEmail);

        [Display(Name = "EmailsPerYear", ResourceType = typeof(Lang))]
        public int EmailsPerYear { get; set; } = 4;

        private ModelMap EmailsPerYearMap = ModelMap((IEmailDetails m) => m.EmailsPerYear);

        /// <summary>
        /// The property initializers supply the defaults for entries made without a model, such as
        /// the blank entries the settings view model pads its list with.
        /// </summary>
        public VMEmailDetails() : base(true) { }
    }
}
