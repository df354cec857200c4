using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;
using SelviTia.Support;

namespace BeltaTor.Model {
	/// <summary>
	/// Extension methods for <see cref="IUser"/>.
	/// </summary>
	public static class UserEntityExtensions {
		/// <summary>
		/// Gets the child roles of <see cref="IUser.DirectRoles"/>, and their recursive children depth-first.
		/// </summary>
		public static IEnumerable<TRole> GetInheritedRoles<TRole>(this IUser user) where TRole : class, IRole {
			if (user == null) {
				throw new ArgumentNullException("user");
			}

			// Direct roles are excluded; only their children and deeper descendants are returned.
			return user.DirectRoles.SelectMany(x => x.ChildRoles)
				.SelectManyRecursiveCyclic(x => x.ChildRoles).Cast<TRole>();
		}

		/// <summary>
		/// Gets the roles by way of <see cref="IUser.DirectRoles"/> and all child roles recursively.
		/// </summary>
		public static IEnumerable<TRole> GetEffectiveRoles<TRole>(this IUser user) where TRole : class, IRole {
			if (user == null) {
				throw new ArgumentNullException("user");
			}

			// Includes the direct roles themselves plus all descendants; the cyclic variant keeps
			// role cycles from looping forever.
			return user.DirectRoles.SelectManyRecursiveCyclic(x => x.ChildRoles).Cast<TRole>();
		}

		/// <summary>
		/// Gets a policy that is applied to this user. Returns the <see cref="IUser.DirectPolicy"/>, or the closest policy on role chain, or the configured default policy. If no policy, <see cref="EntityFactory.Create{TEntity}()"/>.
		/// </summary>
		public static TPolicy GetAppliedPolicy<TPolicy>(this IUser user, IIdentityConfiguration configuration) where TPolicy : class, IUserPolicy {
			if (user == null) {
				throw new ArgumentNullException("user");
			}

			if (configuration == null) {
				throw new ArgumentNullException("configuration");
			}

			// A policy set on the user overrides any role or default policy.
			if (user.DirectPolicy != null) {
				return (TPolicy)user.DirectPolicy;
			}

			// Lowest PolicyPriority wins; ties go to the directory-qualified name, so the choice
			// stays stable.
			var winningRole = user.GetEffectiveRoles<IRole>().Where(x => x.Policy != null).OrderBy(x => x.PolicyPriority).ThenBy(x => x.DirectoryQualifiedName()).FirstOrDefault();

			if (winningRole != null) {
				return (TPolicy)winningRole.Policy;
			}

			// Otherwise, return default policy
			return configuration.GetDefaultPolicy<TPolicy>() ?? EntityFactory.Create<TPolicy>();
		}
	}
}
