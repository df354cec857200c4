namespace Pleasant.Web.Mvc.Attributes
{
	/// <summary>
	/// Adds nothing to AuthorizeAttribute, so any authenticated user passes.
	/// </summary>
	public class PermitAuthenticatedUsersAttribute : PermissionBaseAttribute
	{
		/// <summary>
		/// Marks an action that signed-in users reach even where the site requires a permission
		/// (RequiredAuthorization.Permission): the global filter leaves an attributed action to its
		/// attribute, so this attribute lets them through either way.
		/// </summary>
		public bool OverrideRequiredAuthorizationPermissions { get; set; }
	}
}
