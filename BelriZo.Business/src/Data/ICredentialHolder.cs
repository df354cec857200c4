using System.Collections.Generic;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// A user or role, seen through the entries and folders its access rows reach.
    /// </summary>
    public interface ICredentialHolder
    {
        List<ICredential> Credentials { get; }
        List<ICredentialGroup> CredentialGroups { get; }
    }
}
