/*
 * Tag view model carrying a name, id and custom field strings for IVMWithCustomFields.
 */
using System;

namespace BelriZo.Website.Areas.WebClient.Models {
    public class VMCredentialTag : IVMWithCustomFields {
        public string Name { get; set; }
        public Guid Id { get; set; }

        public string[] CustomFields { get; set; }
    }
}
