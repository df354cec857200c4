/*
 * Input model for a password access report, taking a username and a date range in which the
 * username and start are required.
 */
using BelriZo.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMPasswordAccessReport
    {
        [Required]
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Username")]
        public string Username { get; set; }

        [Required]
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "StartDate")]
        public System.DateTimeOffset? Start { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "EndDate_CanLeaveBlank")]
        public System.DateTimeOffset? End { get; set; }

        public VMPasswordAccessReport()
        {
            Username = null;
            Start = null;
            // DateTime.Today is midnight local time, so End defaults to the start of today with
            // the local offset, while Start stays null so the Required check makes the user supply
            // it.
            End = new DateTimeOffset(DateTime.Today);
        }
    }
}
