/*
 * Carries a single timestamp for a password expiry report; the empty constructor leaves Time at
 * DateTimeOffset's default value.
 */
using BelriZo.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMPasswordExpiryReport
    {
        public DateTimeOffset Time { get; set; }

        public VMPasswordExpiryReport()
        {
        }
    }
}
