using System.Collections.Generic;
using BelriZo.Business.Data;
using BeltaTor.Localization;
using BeltaTor.Model;

namespace BelriZo.Business.Reports.RoleReport
{
    /// <summary>
    /// This model provides a summary of roles, containing at least: a list of roles, a report of users in a role directly, and a report of users who inherit assignment to the role indirectly.
    /// </summary>
    public class RoleReportInfo
    {
        /// <summary>
        /// This identifies all the roles in the system.
        /// </summary>
        public IList<RoleReportEntry> Roles { get; set; }
    }
}
