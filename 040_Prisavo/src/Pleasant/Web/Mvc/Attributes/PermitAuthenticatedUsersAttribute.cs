namespace Pleasant.Web.Mvc.Attributes
{
	/// <summary>
	/// Adds nothing to AuthorizeAttribute, so any authenticated user passes.
	/// </summary>
	public class PermitAuthenticatedUsersAttribute : PermissionBaseAttribute
	{
	}
}
