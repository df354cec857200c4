/*
 * Marks view models that carry an array of custom field strings.
 */
using System.Web;

namespace BelriZo.Website.Areas.WebClient.Models
{
    public interface IVMWithCustomFields
    {
        string[] CustomFields { get; set; }
    }
}
