using Pleasant.EnvironmentInfo;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeltaTor.Mvc.Security
{
  /// <summary>
  /// Provides default fields for the lockout notification template.
  /// </summary>
  public class LockoutNotificationInfo
  {
    /// <summary>
    /// Gets the directory-qualified lockout user name.
    /// </summary>
    public string UserName { get; set; }
    /// <summary>
    /// Gets the number of failed attempts that caused the lockout.
    /// </summary>
    public int Failures { get; set; }
    /// <summary>
    /// Gets the time at which the lockout started.
    /// </summary>
    public DateTimeOffset StartTime { get; set; }
    /// <summary>
    /// Gets the information about when (and how) the lockout will expire.
    /// </summary>
    public string ExpirationInfo { get; set; }
    /// <summary>
    /// Gets the name of the site experiencing the lockout, or a custom string provided
    /// by the application host.
    /// </summary>
    public string SiteName { get; set; }
    /// <summary>
    /// Gets the comma-delimited list of email addresses to which the notification has been sent.
    /// </summary>
    public string Email { get; set; }

    /// <summary>
    /// Loads default information into a lockout notification drop.
    /// Can be overridden by drops derived from <see cref="LockoutNotificationInfo"/> for the purpose
    /// of returning additional information to a custom template.
    /// </summary>
    /// <param name="lockedOutUser">The user who was locked out of a directory.</param>
    /// <param name="recipients">The collection of recipients who will be notified of the lockout.</param>
    /// <param name="primaryAssemblyProvider">The assembly provider for the site experiencing the lockout.</param>
    protected virtual void LoadCustomData(IUser lockedOutUser, IEnumerable<IUser> recipients, IPrimaryAssemblyProvider primaryAssemblyProvider)
    {
      // Recipients and primaryAssemblyProvider are not null-checked; passing null for either fails
      // later with a NullReferenceException.
      if (lockedOutUser == null)
      {
        throw new ArgumentNullException("lockedOutUser");
      }

      this.UserName = lockedOutUser.DirectoryQualifiedName();
      // Lockout data is read from Info, which must be loaded before this is called.
      this.Failures = lockedOutUser.Info.LockoutFailureCount;
      // This is the time the notice is built, in server local time, not the lockout time stored on
      // the user.
      this.StartTime = DateTime.Now;
      // A MaxValue end date means the lockout never expires on its own, so a manual-reset message
      // is shown instead of a date.
      this.ExpirationInfo = lockedOutUser.Info.LockoutEndDate == DateTimeOffset.MaxValue
        ? BeltaTor_Mvc_Resources.UserMustResetPasswordManuallyUnlocked
        : string.Format(BeltaTor_Mvc_Resources.LockoutWillExpireAt, lockedOutUser.Info.LockoutEndDate);
      // The site name is the primary assembly's simple name, for example the name without version
      // or culture.
      this.SiteName = primaryAssemblyProvider.PrimaryAssembly.GetName().Name;
      // Recipients with no email are skipped; if none have one, the result is an empty string, not
      // null.
      this.Email = string.Join(
        ", ",
        recipients
          .Select(u => u.Email)
          .Where(e => !string.IsNullOrEmpty(e)));
    }

    /// <summary>
    /// Create a custom drop for passing to the template processor.
    /// </summary>
    /// <typeparam name="T">The custom drop type.</typeparam>
    /// <param name="lockedOutUser">The user who was locked out from logging in.</param>
    /// <param name="recipients">The collection of recipients who will be notified of the lockout.</param>
    /// <param name="primaryAssemblyProvider">The assembly provider for the site experiencing the lockout.</param>
    /// <returns>A custom drop with additional information specific to the needs of the template being used.</returns>
    public static T CreateDrop<T>(
      IUser lockedOutUser,
      IEnumerable<IUser> recipients,
      IPrimaryAssemblyProvider primaryAssemblyProvider)
      where T : LockoutNotificationInfo, new()
    {
      // The override runs on the new instance, so derived drops can fill in their own extra
      // fields.
      T retval = new T();

      retval.LoadCustomData(lockedOutUser, recipients, primaryAssemblyProvider);

      return retval;
    }
  }
}
