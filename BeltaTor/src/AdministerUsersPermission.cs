/*
 * Defines a sealed permission for administering users, with a constant GUID identifier, a
 * localized name and description, and the category path Administration, Users.
 */
using System.Collections.Generic;
using Pleasant.Authorization;
using BeltaTor.Localization;

namespace BeltaTor {
	/// <summary>
	/// A permission to administer users.
	/// </summary>
	public sealed class AdministerUsersPermission : Permission {
		public override string Identifier {
			get { return Id; }
		}

		public override string Name {
			get { return BeltaTor_Resources.AdministerUsers; }
		}

		public override string Description {
			get { return BeltaTor_Resources.AdministerUsersDescription; }
		}

		/// <summary>
		/// Category, most specific first.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<string> Category {
			// A new array is built on each read, so changing one caller's copy does not affect the
			// next read.
			get { return new[] { "Administration", "Users" }; }
		}

		public const string Id = "0B6AC5BF-885A-4190-BFE5-DB32D4F929A3";		
	}
}
