/*
 * Holds a credential object's name, id and group flag, and whether a comment is required.
 */
using System;

namespace BelriZo.Website.Areas.WebClient.Models.PasswordAutoChange
{
    public class VMPasswordAutoChange
    {
        public string CredentialObjectName { get; set; }
        public Guid CredentialObjectId { get; set; }
        public bool IsCredentialGroup { get; set; }
        public bool CommentRequired { get; set; }
    }
}
