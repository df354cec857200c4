/*
 * Lists the kinds of business-layer fault, with Default first at value zero.
 */
using BelriZo.Business.Data;

namespace BelriZo.Business
{
	public enum BLFaultExceptionType
	{
		Default,
		AccessDenied,
		InvalidArgument,
		PlaceholderNotUnique,
		ConditionValidationFailure,
		RequireComment
	}
}
