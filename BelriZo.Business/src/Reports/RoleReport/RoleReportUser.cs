namespace BelriZo.Business.Reports.RoleReport
{
    /// <summary>
    /// This class includes information about a user.
    /// </summary>
    public class RoleReportUser
    {
        /// <summary>
        /// This is the username for the user.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// This is the display name of the user.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// This method initializes the RoleReportUser class.
        /// </summary>
        /// <param name="userName">This is the user's user name.</param>
        /// <param name="displayName">This is the users display name.</param>
        public RoleReportUser(string userName, string displayName)
        {
            // Values are stored as given; null or empty names are not rejected.
            UserName = userName;
            DisplayName = displayName;
        }
    }
}
