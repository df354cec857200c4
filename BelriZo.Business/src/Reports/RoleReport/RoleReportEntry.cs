using System.Collections.Generic;

namespace BelriZo.Business.Reports.RoleReport
{
    /// <summary>
    /// This class holds information about assignment for a role.
    /// </summary>
    public class RoleReportEntry
    {
        /// <summary>
        /// This is the role name.
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// This list identifies all the users assigned this role directly.
        /// </summary>
        public IList<RoleReportUser> DirectUsers { get; set; }
        /// <summary>
        /// This list identifies all the users that are assigned this role indirectly.
        /// </summary>
        public IList<RoleReportUser> InheritedUsers { get; set; }
    }
}
