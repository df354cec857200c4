/*
 * Holds two independent settable flags, Archive and Delete, for a credential object.
 */
namespace BelriZo.Business
{
    public class CredentialObjectPermissions
    {
        public bool Archive { get; set; }
        public bool Delete { get; set; }
    }
}
