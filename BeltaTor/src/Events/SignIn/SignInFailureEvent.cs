/*
 * Event for a failed sign-in, pairing the operation context with the user name that was attempted.
 */
using BeltaTor.Context;

namespace BeltaTor.Events.SignIn
{
	public class SignInFailureEvent : AuthenticationEventBase
	{
		public string AttemptedUserName { get; }

		public SignInFailureEvent(IIdentityOperationContext context, string attemptedUserName)
			: base(context)
		{
			AttemptedUserName = attemptedUserName;
		}
	}
}
