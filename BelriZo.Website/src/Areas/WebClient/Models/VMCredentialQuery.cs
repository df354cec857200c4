/*
 * Carries a search string and custom field names, the latter through IVMWithCustomFields.
 */
namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMCredentialQuery : IVMWithCustomFields
    {
        public string QueryString { get; set; }

        public string[] CustomFields { get; set; }
    }
}
