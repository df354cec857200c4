/*
 * Holds one credential's placeholder username and password, the real pair they stand for, and the
 * credential's id.
 */
using System;

namespace BelriZo.Proxy.CredentialReplacement
{
    public class PlaceholderInfo
    {
        public string DummyUsername { get; set; }
        public string DummyPassword { get; set; }
        public string Username { get; set;}
        public string Password { get; set; }
        public Guid CredentialId { get; set; }
    }
}
