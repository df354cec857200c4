using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Pleasant.Authorization
{
	/// <summary>
	/// A right that roles grant; each kind is registered as Register&lt;Permission, TPermission&gt;().
	/// </summary>
	public abstract class Permission
	{
		public abstract string Identifier { get; }

		public abstract string Name { get; }

		public abstract string Description { get; }

		/// <summary>The category path the permission is listed under; none by default.</summary>
		public virtual IEnumerable<string> Category => Enumerable.Empty<string>();

		/// <summary>
		/// Two permissions are the same right when their identifiers match: each list and each role's stored
		/// permissions make instances of their own.
		/// </summary>
		public override bool Equals(object obj) => obj is Permission other && other.Identifier == Identifier;

		public override int GetHashCode() => Identifier?.GetHashCode() ?? 0;
	}

	/// <summary>The permissions of one product or module.</summary>
	public interface IPermissionList : IEnumerable<Permission>
	{
	}

	/// <summary>Thrown when the user lacks a permission that an action needs.</summary>
	[Serializable]
	public class AuthorizationException : Exception
	{
		public AuthorizationException(string message) : base(message) { }

		protected AuthorizationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}

namespace Pleasant.Authorization.Internals
{
	/// <summary>The permissions registered as Register&lt;Permission, TPermission&gt;().</summary>
	internal class RegisteredPermissionList : List<Permission>, IPermissionList
	{
		public RegisteredPermissionList(IEnumerable<Permission> permissions) : base(permissions) { }
	}
}
