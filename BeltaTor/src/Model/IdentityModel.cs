using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace BeltaTor.Model {
	/// <summary>
	/// This is a static class which holds certain constructs to the identity model.
	/// </summary>
	public static class IdentityModel {
		/// <summary>
		/// The admin account's initial password is set to this same value.
		/// </summary>
		public const string AdminUserName = "admin";
		public const string AdminRoleName = "Administration";

		/// <summary>
		/// Fixed key for the single options record, so it can be looked up without a query.
		/// </summary>
		public static readonly Guid UserOptionsId = new Guid("D590214B-3C1A-4A07-B7E7-EFC0EDE1BF7B");

		public const string DefaultPolicyName = "Default Policy";

		/// <summary>
		/// Initializes the model with the default options, if they do not already exist.
		/// </summary>
		/// <param name="options">Optionally, the options to provide during initialization.</param>
		public static void InitializeDefaultOptions(IUserOptions options = null) {
			using (var ds = new TransactionDataScope(RepoSource.New<IUserOptions>())) {
				// Runs only once: any existing options record leaves everything untouched,
				// including a passed-in options object.
				if (ds.Repository.Count<IUserOptions>() > 0) {
					return;
				}

				options = options ?? ds.Repository.New<IUserOptions>();

				// If no default policy is specified, create one.
				options.DefaultPolicy = options.DefaultPolicy ?? ds.Repository.New<IUserPolicy>();
				
				// Assign it our special default name if none is specified already
				if (String.IsNullOrEmpty(options.DefaultPolicy.Name)) {
					options.DefaultPolicy.Name = DefaultPolicyName;
				}

				// Replace it with an existing one if found based on name
				var existingDefaultPolicy = UserPolicy.FindByName(DefaultPolicyName);
				// A stored policy with the default name wins over the supplied one, so repeated
				// setup never creates two default policies.
				if (existingDefaultPolicy != null) {
					options.DefaultPolicy = existingDefaultPolicy;
				}

				ds.Repository.Save(options.DefaultPolicy);

				// Resolve the initial roles
				var initialRoles = options.InitialRoles.Where(x => x.Directory == null).ToList();
				options.InitialRoles.Clear();

				foreach (var initialRoleUnsaved in initialRoles) {
					// Roles are matched by name so an existing role is reused instead of
					// duplicated; a new one gets the trimmed name.
					var existingRole = Role.FindByName(initialRoleUnsaved.Name);

					if (existingRole == null) {
						existingRole = ds.Repository.New<IRole>();
						existingRole.Name = initialRoleUnsaved.Name.Trim();
						ds.Repository.Save(existingRole);
					}

					options.InitialRoles.Add(existingRole);
				}

				// Saved under the fixed id only after its policy and roles have been saved.
				ds.Repository.Create(options, UserOptionsId);

				ds.FlushAndComplete();
			}
		}

		/// <summary>
		/// Initializes the admin user and associated role.
		/// </summary>
		/// <param name="permissions">Additional permissions to add to the default administration role.</param>
		public static void InitializeAdminUserAndRole(IEnumerable<Permission> permissions = null) {
			using (var ds = new TransactionDataScope(RepoSource.Inherit<IUser>())) {
				// Runs only on an empty user table, so the admin account is never recreated once
				// any user exists.
				if (ds.Repository.Any<IUser>()) {
					return;
				}

				var user = ds.Repository.New<IUser>();
				user.UserName = AdminUserName;
				user.DisplayName = "Administrator";
				user.SetLocalPassword(AdminUserName);
				user.Info.RegistrationConfirmed = true;

				// Reuses a role named Administration if one survives from earlier data.
				var role = Role.FindByName(AdminRoleName);

				if (role == null) {
					role = ds.Repository.New<IRole>();
					role.Name = AdminRoleName;
				}

				// Always grant admin permission
				role.AddPermission(new AdministerUsersPermission());

				foreach (var permission in permissions ?? Enumerable.Empty<Permission>()) {
					role.AddPermission(permission);
				}

				user.DirectRoles.Add(role);

				// Both user and role are saved, since the role may be new.
				ds.Repository.Save(user);
				ds.Repository.Save(role);

				ds.FlushAndComplete();
			}
		}

		/// <summary>
		/// Gets the number of user slots remaining according to the current configuration.
		/// </summary>
		/// <param name="configuration">The configuration to use.</param>
		/// <returns>Number of remaining user slots</returns>
		public static int RemainingUserSlots(IIdentityConfiguration configuration = null) {
			configuration = configuration ?? Service.Get<IIdentityConfigurationSource>().Build();
			var max = configuration.MaxUserLimit;

			// A null or negative limit means unlimited, reported as Int32.MaxValue.
			if (max == null || max < 0)  {
				return Int32.MaxValue;
			}

			using (var ds = new DataScope(RepoSource.Inherit<IUser>())) {
				// Clamped at zero: a limit of 5 with 7 users gives 0, not -2.
				return Math.Max(max.Value - ds.Repository.Linq<IUser>().Count(), 0);
			}
		}
	}
}
