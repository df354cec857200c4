using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Claims;
using Pleasant.Authorization;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using BeltaTor.Localization;
using BeltaTor.Model;

namespace BeltaTor
{
    /// <summary>
    /// Represents errors that result from authorization failures.
    /// </summary>
    [Serializable]
    public class IdentityAuthorizationException : IdentityOperationException
    {
        /// <summary>
        /// Gets the permission that was required by the <see cref="IUser"/>.
        /// </summary>
        public Permission RequiredPermission { get; private set; }

        /// <summary>
        /// Gets the name of the <see cref="IUser"/> performing the operation. May be null.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the id of the <see cref="IUser"/> performing the operation. May be null.
        /// </summary>
        public Guid? UserId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityAuthorizationException"/> class.
        /// </summary>
        /// <param name="requiredPermission">The permission that was required by the <see cref="SecurityContextBase"/>'s
        /// <see cref="SecurityContextBase.User"/>.</param>
        public IdentityAuthorizationException(Permission requiredPermission)
            : this(requiredPermission, BeltaTor_Resources.PermissionDenied)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityAuthorizationException"/> class.
        /// </summary>
        /// <param name="requiredPermission">The permission that was required by the <see cref="SecurityContextBase"/>'s
        /// <see cref="SecurityContextBase.User"/>.</param>
        /// <param name="message">A custom error message detailing the authorization failure.</param>
        public IdentityAuthorizationException(Permission requiredPermission, string message)
            : base(message)
        {
            // GetObjectData reads RequiredPermission.Identifier, so a null permission would fail
            // only later; it is rejected here.
            if (requiredPermission == null)
                throw new ArgumentNullException("requiredPermission");

            RequiredPermission = requiredPermission;

            // The acting account is taken from the thread's current principal at construction, not
            // from the caller.
            var user = ClaimsPrincipal.Current;
            // With no current principal, UserName and UserId stay null.
            if (user != null)
            {
                UserName = user.GetUserName();
                UserId = user.GetUserId();
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="IdentityAuthorizationException"/>.
        /// </summary>
        /// <param name="info">Serialized context information.</param>
        /// <param name="context">Context information.</param>
        public IdentityAuthorizationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // With no info there is nothing to restore, so every property stays at its default.
            if (info == null) 
                return;

            // Only the identifier is serialized; the Permission object is looked up again among
            // the registered permission lists.
            var permissionId = info.GetString("PermissionIdentifier");
            // SingleOrDefault gives null when no list defines the identifier, and throws when more
            // than one does.
            RequiredPermission = Service.GetAll<IPermissionList>()
                                        .SelectMany(x => x)
                                        .SingleOrDefault(x => x.Identifier == permissionId);

            // Comes back as an empty string, not null, when it was null at serialization.
            UserName = info.GetString("UserName");

            // An empty string stands for a missing id, as written by GetObjectData.
            var id = info.GetString("UserId");
            if (!String.IsNullOrEmpty(id))
                UserId = Guid.Parse(id);
        }

        /// <summary>
        /// Target the constructor with the <see cref="SerializationInfo"/> parameter.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored by identifier, so the deserializing constructor can rebuild the permission
            // from the registered lists.
            info.AddValue("PermissionIdentifier", RequiredPermission.Identifier);
            // Null is written as an empty string.
            info.AddValue("UserName", UserName ?? String.Empty);
            // A missing id is written as an empty string, which the deserializing constructor
            // reads back as null.
            info.AddValue("UserId", UserId.HasValue ? UserId.Value.ToString() : String.Empty);
        }
    }
}
