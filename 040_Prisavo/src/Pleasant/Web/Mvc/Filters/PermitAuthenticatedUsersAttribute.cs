namespace Pleasant.Web.Mvc.Filters
{
	/// <summary>
	/// Adds nothing to AuthorizeAttribute, so any authenticated user passes.
	/// </summary>
	public class PermitAuthenticatedUsersAttribute : PermissionBaseAttribute
	{
	}
}
