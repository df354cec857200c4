/*
 * Decides whether a principal holds the permission named by a string identifier; zero or one is
 * injectable.
 */
using System.Security.Principal;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc
{
	[Injectable(InjectableCardinality.ZeroOrOne)]
	public interface IPermissionVerifier
	{
		bool HasPermission(IPrincipal principal, string permissionIdentifier);
	}
}
