/*
 * Wraps a single link string with no validation or display attributes.
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMExternalLink
    {

        public string Link { get; set; }
    }
}
