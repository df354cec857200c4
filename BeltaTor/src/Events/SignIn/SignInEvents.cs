using System;
using System.Security.Principal;
using BeltaTor.Model;

namespace BeltaTor.Events.SignIn
{
    /// <summary>
    /// An abstract event class for authentication events.
    /// </summary>
    public abstract class AuthenticationEventBase : IdentityEventBase
    {
        /// <summary>
        /// The identity that the event is taking action on.
        /// </summary>
        public IIdentity TargetIdentity { get; private set; }
        
        /// <summary>
        /// Sign-in events carry the identity, not an acting principal, so they derive from the
        /// plain event base.
        /// </summary>
        protected AuthenticationEventBase(IIdentity identity)
        {
            // Every authentication event needs an identity, so null is rejected here for all
            // subclasses.
            if (identity == null)
                throw new ArgumentNullException("identity");

            TargetIdentity = identity;
        }
    }

    /// <summary>
    /// An event indicating that an identity was verified by a {General.Security.Core.IUser}.
    /// </summary>
	public class IdentityVerifiedEvent : AuthenticationEventBase
	{
        /// <summary>
        /// Held as the base interface and converted only when User is called.
        /// </summary>
        private readonly IUser _user;

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityVerifiedEvent"/> class.
        /// </summary>
        /// <param name="identity">The {System.Security.Principal.IIdentity} of the {General.Security.Core.IUser}.</param>
        /// <param name="user">The {General.Security.Core.IUser} that owns the {System.Security.Principal.IIdentity}.</param>
		public IdentityVerifiedEvent(IIdentity identity, IUser user)
			: base(identity)
		{
            // A verified identity must always be tied to a user, so null is not allowed.
            if (user == null)
                throw new ArgumentNullException("user");

            _user = user;
		}
        
        /// <summary>
        /// The {General.Security.Core.IUser} that was verified.
        /// </summary>
        public T User<T>() where T : class, IUser
        {
            // SignInEvent inherits this accessor, so the signed-in user is read the same way.
            return EntityConverter.Convert<T>(_user);
        }
	}

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} has successfully signed in.
    /// </summary>
	public class SignInEvent : IdentityVerifiedEvent
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SignInEvent"/> class.
        /// </summary>
        /// <param name="identity">The {System.Security.Principal.IIdentity} that was signed in.</param>
        /// <param name="user">The {General.Security.Core.IUser} that was signed in.</param>
		public SignInEvent(IIdentity identity, IUser user)
			: base(identity, user)
		{
			
		}
	}

    /// <summary>
    /// An event indicating that a {General.Security.Core.IUser} has signed out.
    /// </summary>
	public class SignOutEvent : AuthenticationEventBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SignOutEvent"/> class.
        /// </summary>
        /// <param name="identity">The {System.Security.Principal.IIdentity} that will be signed out.</param>
		public SignOutEvent(IIdentity identity)
			: base(identity)
		{
			
		}
	}
}
