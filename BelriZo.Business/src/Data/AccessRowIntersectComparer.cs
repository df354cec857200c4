/*
 * Treats two access rows as equal when both have a credential object with the same Id but their
 * permission sets have different Ids; rows without a credential object never match. The hash uses
 * only the credential Id, so such pairs land in the same bucket, and every row without a
 * credential object hashes to 0.
 */
using System.Collections.Generic;
using BelriZo.Business.Data;

namespace BelriZo.Business.Data
{
	public class AccessRowIntersectComparer : IEqualityComparer<IAccessRow>
	{
		public bool Equals(IAccessRow x, IAccessRow y)
		{
			return x.CredentialObject != null
				&& y.CredentialObject != null
				&& x.CredentialObject.Id == y.CredentialObject.Id
				&& x.PermissionSet.Id != y.PermissionSet.Id;
		}

		public int GetHashCode(IAccessRow obj)
		{
			return obj.CredentialObject == null ? 0 : obj.CredentialObject.Id.GetHashCode();
		}
	}
}
