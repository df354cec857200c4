/*
 * Pairs a credential object's link information with an item action for the web client view.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Localization;
using Pleasant;

namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMWebClient
    {
        public CredentialObjectLinkInfo LinkInfo { get; set; }

        public ItemAction ItemAction { get; set; }
    }


}
