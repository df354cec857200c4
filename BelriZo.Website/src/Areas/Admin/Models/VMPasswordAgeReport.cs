/*
 * Holds a password age report's inputs: an optional day count defaulting to 0 and an expiry time
 * defaulting to the current local time.
 */
using BelriZo.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMPasswordAgeReport
    {
        public int? DaysOld { get; set; }
        public DateTimeOffset TimeToExpiry { get; set; }

        public VMPasswordAgeReport()
        {
            DaysOld = 0;
            TimeToExpiry = DateTime.Now;
        }
    }
}
