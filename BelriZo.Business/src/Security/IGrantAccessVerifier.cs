/*
 * Declares two checks of whether permissions can be granted: one general check and one for
 * granting to oneself.
 */
using BelriZo.Business.Data;

namespace BelriZo.Business.Security
{
	public interface IGrantAccessVerifier
	{
		bool CanBeGranted(IPermissionSet permissionSet, IPermissionSet grantPermissions);
		bool CanBeGrantedToSelf(IPermissionSet permissionSet, IPermissionSet grantPermissions);
	}
}
