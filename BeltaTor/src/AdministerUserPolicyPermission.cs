/*
 * Defines a sealed permission for administering user policies, reporting a constant GUID as its
 * identifier, a localized name and description, and the category path Administration, Users.
 */
using System.Collections.Generic;
using Pleasant.Authorization;
using BeltaTor.Localization;

namespace BeltaTor {
	/// <summary>
	/// A permission to administer user policies.
	/// </summary>
	public sealed class AdministerUserPolicyPermission : Permission {
		public override string Identifier {
			get { return Id; }
		}

		public override string Name {
			get { return BeltaTor_Resources.AdministerUserPolicy; }
		}

		public override string Description {
			get { return BeltaTor_Resources.AdministerUserPolicyDescription; }
		}

		/// <summary>
		/// Category, most specific first.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<string> Category {
			get { return new[] { "Administration", "Users" }; }
		}

		/// <summary>
		/// Being const, this GUID can be referenced without an instance; Identifier returns the
		/// same value.
		/// </summary>
		public const string Id = "AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529";		
	}
}
