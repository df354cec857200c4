/*
 * Carries a start and an end moment, each with its UTC offset, as a plain pair of settable
 * properties.
 */
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using Lang = BelriZo.Localization.BelriZo_Website_Resources;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMDateTimeStartEnd
    {
        public DateTimeOffset TimeStart { get; set; }

        public DateTimeOffset TimeEnd { get; set; }
    }
}
