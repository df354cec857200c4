/*
 * Subclass of MembershipUser that keeps a reference to a MembershipProvider instance.
 * ChangePassword is passed to that provider under this user's UserName instead of using the base
 * behaviour.
 */
using System.Web.Security;
using System;

namespace Pleasant.Users.Mvc {
  /// <summary>
  /// Wrapper class for MembershipUser that allows us to notify the provider that we've changed the password
  /// </summary>
  public class PleasantMembershipUser : MembershipUser {
    /// <summary>
    /// Held alongside the base class's provider name. If it is null, ChangePassword throws.
    /// </summary>
    MembershipProvider Provider { get; set; }

    public PleasantMembershipUser(string providerName, string name, object providerUserKey, string email, string passwordQuestion, string comment, bool isApproved, bool isLockedOut, DateTime creationDate, DateTime lastLoginDate, DateTime lastActivityDate, DateTime lastPasswordChangedDate, DateTime lastLockedOutDate, MembershipProvider provider)
      : base(providerName, name, providerUserKey, email, passwordQuestion, comment, isApproved, isLockedOut, creationDate, lastLoginDate, lastActivityDate, lastPasswordChangedDate, lastLockedOutDate) {
      Provider = provider;
    }

    /// <summary>
    /// Returns the provider's result unchanged. Checking oldPassword is left to the provider.
    /// </summary>
    public override bool ChangePassword(string oldPassword, string newPassword) {
      return Provider.ChangePassword(UserName, oldPassword, newPassword);
    }
  }
}
