using System;
using System.Collections.Generic;

namespace BelriZo.Website.Areas.Admin.Models {

	/// <summary>
	/// View model for access level trees in the administration area.
	/// </summary>
	public class VMAccessLevelNode {
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string PermissionName { get; set; }
		public bool IsFolder { get; set; }
		public bool HasPermissions { get; set; }
		public bool HasEffectivePermissions { get; set; }
		public bool InheritanceBlocked { get; set; }
		/// <summary>
		/// Non-nullable, so a node with no expiry carries the default DateTimeOffset value.
		/// </summary>
		public DateTimeOffset AccessExpiry { get; set; }
		/// <summary>
		/// Children starts as an empty list, never null, so views can walk the tree without null
		/// checks.
		/// </summary>
		public IList<VMAccessLevelNode> Children { get; set; }
		public IEnumerable<BelriZo.Business.Reports.AccessReport.AccessLevelInfo> EffectiveAccessLevels { get; set; }

		public VMAccessLevelNode() {
			Children = new List<VMAccessLevelNode>();
		}
	}

	/// <summary>
	/// View model for access levels in the administration area.
	/// </summary>
	public class VMAccessLevelTree {
		/// <summary>
		/// Entry point for rendering; the tree is reached only through Root's Children.
		/// </summary>
		public VMAccessLevelNode Root { get; set; }
		public string Name { get; set; }
		public string Username { get; set; }
		public bool HasAccessLevels { get; set; }
	}

}
