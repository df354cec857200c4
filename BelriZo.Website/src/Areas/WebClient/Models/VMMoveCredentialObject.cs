/*
 * Identifies an object to move by its id, with a flag saying whether it is a credential.
 */
using System;

namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMMoveCredentialObject
    {
        public Guid CredentialObjectId { get; set; }

        public bool IsCredential { get; set; }
    }
}
