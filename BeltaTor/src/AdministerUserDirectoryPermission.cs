using System.Collections.Generic;
using Pleasant.Authorization;
using BeltaTor.Localization;

namespace BeltaTor {
	/// <summary>
	/// A permission to administer user directory configuration and synchronization.
	/// </summary>
	public sealed class AdministerUserDirectoryPermission : Permission {
		/// <summary>
		/// Identified by this constant GUID; renaming the class or resources leaves grants intact.
		/// </summary>
		public override string Identifier {
			get { return Id; }
		}

		public override string Name {
			get { return BeltaTor_Resources.AdministerDirectoryConfig; }
		}

		public override string Description {
			get { return BeltaTor_Resources.AdministerDirectoryConfigDescription; }
		}

		/// <summary>
		/// Category, most specific first.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<string> Category {
			// Grouped with user administration rather than given a separate directory category.
			get { return new[] { "Administration", "Users" }; }
		}

		public const string Id = "A62EE459-4C61-405A-93A8-A5A127C47DFD";		
	}
}
