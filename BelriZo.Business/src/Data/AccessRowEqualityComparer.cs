using System.Collections.Generic;
using System.Security.Cryptography;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Equality comparer only checking the access row's credentialobject 
	/// </summary>
	public class AccessRowEqualityComparer : IEqualityComparer<IAccessRow>
	{
		public bool Equals(IAccessRow x, IAccessRow y)
		{
			// Rows without a CredentialObject never equal anything, even themselves.
			return x.CredentialObject != null && y.CredentialObject != null && x.CredentialObject.Id == y.CredentialObject.Id;
		}

		public int GetHashCode(IAccessRow obj)
		{
			// Rows without a CredentialObject share one hash code; Equals keeps them apart.
			return obj.CredentialObject == null ? 0 : obj.CredentialObject.Id.GetHashCode();
		}
	}
}
