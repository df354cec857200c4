using System.Collections.Generic;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports
{
    /// <summary>
    /// This class provides information about the user portal login requirements.
    /// </summary>
	public class SettingsReportUsersConfig {
        /// <summary>
        /// This collection holds information about roles that will be applied to a user at account creation.
        /// </summary>
        public IList<IRole> InitialRoles { get; set; }
        /// <summary>
        /// Value indicating if email confirmation is required.
        /// </summary>
		public bool EmailConfirmationRequired { get; set; }
        /// <summary>
        /// Value indicating if manual confirmation is required.
        /// </summary>
		public bool ManualConfirmationRequired { get; set; }
	}
}
