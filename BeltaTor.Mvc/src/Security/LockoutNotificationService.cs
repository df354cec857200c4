using System;
using System.Collections.Generic;
using System.Linq;

using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Mvc.Localization;
using BeltaTor.Model;
using BeltaTor.Security;
using Pleasant.Processing;
using Pleasant.Templating;

namespace BeltaTor.Mvc.Security
{
    /// <summary>
    /// Information about the lockout to be handed off to a notification service.
    /// </summary>
    /// <typeparam name="TUser">The type of the user entity being used by the service.</typeparam>
    /// <typeparam name="TContext">The type of the context for the operation.</typeparam>
    public class LockoutNotificationInfo<TUser, TContext>
        where TUser : class, IUser
        where TContext : class, IIdentityMvcOperationContext
    {
        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }
        /// <summary>
        /// Gets the number of failures which resulted in the lockout.
        /// </summary>
        /// <value>The number of failures which resulted in the lockout.</value>
        public int Failures { get; set; }
        /// <summary>
        /// Gets the start time of the lockout.
        /// </summary>
        /// <value>The date and time the lockout started.</value>
        public DateTimeOffset StartTime { get; set; }
        /// <summary>
        /// Gets a summary of the action taken at the expiration of the lockout.
        /// </summary>
        /// <value>A summary of the lockout's expiration action.</value>
        public string ExpirationInfo { get; set; }
        /// <summary>
        /// Gets the full name of the site the user was attempting to access.
        /// </summary>
        /// <value>The full name of the site the user was attempting to access.</value>
        public string SiteName { get; set; }
        /// <summary>
        /// Gets the email addresses to receive the notification.
        /// </summary>
        /// <value>A <see cref="string"/> value with list of email addresses.</value>
        public string Email { get; set; }

        /// <summary>
        /// Loads information from the lockout for preparation of the notification.
        /// </summary>
        /// <param name="context">The context of the current operation.</param>
        /// <param name="lockedOutUser">The user being locked out.</param>
        /// <param name="recipients">The recipients of the notification alert.</param>
        protected virtual void LoadCustomData(TContext context,
            TUser lockedOutUser,
            IEnumerable<TUser> recipients)
        {
            // Rejected here because CreateDrop is public and can reach this without the service's
            // own checks.
            if (lockedOutUser == null)
            {
                throw new ArgumentNullException(nameof(lockedOutUser));
            }

            // Uses the directory-qualified name so users with the same name in different
            // directories are distinguished in the email.
            this.UserName = lockedOutUser.DirectoryQualifiedName();
            this.Failures = lockedOutUser.Info.LockoutFailureCount;
            // Records the time the notification is built, not a time read from the user's lockout
            // data.
            this.StartTime = DateTimeOffset.Now;
            // LockoutEndDate of DateTimeOffset.MaxValue marks a lockout that never expires on its
            // own, so the text says a manual unlock or reset is needed instead of printing the
            // date.
            this.ExpirationInfo = lockedOutUser.Info.LockoutEndDate == DateTimeOffset.MaxValue
                ? BeltaTor_Mvc_Resources.UserMustResetPasswordManuallyUnlocked
                : string.Format(BeltaTor_Mvc_Resources.LockoutWillExpireAt, lockedOutUser.Info.LockoutEndDate);
            this.SiteName = context.SiteName;
            // Recipients without an email are skipped; for addresses a@x and b@y the result is
            // "a@x, b@y", and with none it is empty, which the sender treats as nothing to send.
            this.Email = string.Join(", ", recipients.Select(u => u.Email).Where(e => !string.IsNullOrEmpty(e)));
        }

        /// <summary>
        /// Loads a populated instance of a drop from the individual pieces of data.
        /// </summary>
        /// <typeparam name="T">The type of drop to build.</typeparam>
        /// <param name="context">The context of the current operation.</param>
        /// <param name="lockedOutUser">The user being locked out.</param>
        /// <param name="recipients">The recipients of the notification alert.</param>
        public static T CreateDrop<T>(TContext context,
            TUser lockedOutUser,
            IEnumerable<TUser> recipients)
            where T : LockoutNotificationInfo<TUser, TContext>, new()
        {
            // Needs the new() constraint so derived drop types can add fields by overriding
            // LoadCustomData.
            var info = new T();
            info.LoadCustomData(context, lockedOutUser, recipients);
            return info;
        }
    }

    /// <summary>
    /// Default implementation of <see cref="LockoutNotificationInfo{TUser, TContext}"/>.
    /// </summary>
    public class DefaultLockoutNotificationInfo : LockoutNotificationInfo<IUser, IIdentityMvcOperationContext>
    {
    }

    /// <summary>
    /// A class that implements <see cref="ILockoutNotificationService"/> by inserting an email
    /// into the template processor to send out a notification of a lockout.
    /// </summary>
    /// <typeparam name="TUser">The type of the user entity being used by the service.</typeparam>
    /// <typeparam name="TPolicy">The type of the policier entity being used by the service.</typeparam>
    /// <typeparam name="TContext">The type of the context for the operation.</typeparam>
    /// <typeparam name="TDropAdmin">The type of drop to send to admin users.</typeparam>
    /// <typeparam name="TTemplateDataAdmin">The type of template data for admin user
    /// notifications.</typeparam>
    /// <typeparam name="TDropUser">The type of drop to send, either to list (configuration)
    /// or the user.</typeparam>
    /// <typeparam name="TTemplateDataUser">The type of template data for non-admin users.</typeparam>
    public class LockoutNotificationService<TUser,TPolicy,TContext,TDropAdmin,TTemplateDataAdmin,TDropUser,TTemplateDataUser> 
        : LockoutNotificationServiceBase<TUser,TPolicy,TContext>
        where TUser : class, IUser
        where TPolicy : class, IUserPolicy
        where TContext : class, IIdentityMvcOperationContext
        where TDropAdmin : LockoutNotificationInfo<TUser, TContext>, new()
        where TTemplateDataAdmin : SimpleTemplateData<TDropAdmin>
        where TDropUser : LockoutNotificationInfo<TUser, TContext>, new()
        where TTemplateDataUser : SimpleTemplateData<TDropUser>
    {
        /// <summary>
        /// Gets the email template processor.
        /// </summary>
        /// <value>The email template processor.</value>
        protected EmailTemplateProcessor EmailTemplateProcessor { get; }

        /// <summary>
        /// Every lockout is also passed to a logging notifier, independent of whether any email is
        /// sent.
        /// </summary>
        protected LoggingLockoutNotificationService LoggingService { get; }

        public LockoutNotificationService(EmailTemplateProcessor emailTemplateProcessor, 
            string loggerName = null)
        {
            this.EmailTemplateProcessor = emailTemplateProcessor ?? throw new ArgumentNullException(nameof(emailTemplateProcessor));
            // A null loggerName is passed through unchanged to the logging service.
            this.LoggingService = new LoggingLockoutNotificationService(loggerName);
        }

        /// <summary>
        /// Sends a notification to an administrator or service that a user account has been locked out.
        /// This method calls other implementations that send along underlying drop content and template
        /// data in different ways.
        /// </summary>
        /// <param name="context">The user context information.</param>
        /// <param name="lockedOutUser">The user that has been locked out.</param>
        /// <param name="policy">The policy used to enforce the lockout.</param>
        public override void SendNotification(IIdentityOperationContext context, IUser lockedOutUser, IUserPolicy policy)
        {
            // Logging runs first, so the lockout is recorded even if the email path throws or
            // finds no addresses.
            this.LoggingService.SendNotification(context, lockedOutUser, policy);
            base.SendNotification(context, lockedOutUser, policy);
        }

        /// <inheritdoc />
        protected override void SendNotificationToUser(TContext context, TUser lockedOutUser)
        {
            // The locked-out user is the only recipient, so the email goes to that user's own
            // address.
            this.SendNotification<TDropUser, TTemplateDataUser>(context, lockedOutUser, lockedOutUser.ToEnumerable());
        }

        protected override void SendNotificationToAdmin(TContext context, TUser lockedOutUser, IEnumerable<TUser> recipients)
        {
            // Administrators receive the admin drop and template types, which can differ from
            // those used for the user.
            this.SendNotification<TDropAdmin, TTemplateDataAdmin>(context, lockedOutUser, recipients);
        }

        private void SendNotification<TDrop, TTemplateData>(TContext context,
            TUser lockedOutUser,
            IEnumerable<TUser> recipients)
            where TDrop : LockoutNotificationInfo<TUser, TContext>, new()
            where TTemplateData : SimpleTemplateData<TDrop>
        {
            if (lockedOutUser == null)
            {
                throw new ArgumentNullException(nameof(lockedOutUser));
            }

            if (recipients == null)
            {
                throw new ArgumentNullException(nameof(recipients));
            }

            // Materialized once because the list is enumerated for the drop's addresses and may be
            // deferred or single-pass.
            recipients = recipients.ToList(); //unwrap the enumerable before using it for the drop and for parameter info

            // Any failure building or sending is logged and swallowed so a mail problem cannot
            // break the sign-in flow that caused the lockout.
            try
            {
                var drop = LockoutNotificationInfo<TUser, TContext>.CreateDrop<TDrop>(context, lockedOutUser, recipients);

                // An empty address list is logged as an error and nothing is sent.
                if (string.IsNullOrEmpty(drop.Email))
                {
                    this.Log.Error("No emails configured for lockout notification");
                    return;
                }

                this.Log.TraceFormat("Sending lockout notification email to {0} for user {1}", drop.Email, drop.UserName);

                // The layout and data types are passed as simple assembly-qualified names, so the
                // template processor resolves them by name.
                var parameters = new TemplateProcessorParameters
                {
                    TemplateLayoutType = typeof(EmailTemplateLayout).SimpleAssemblyQualifiedName(),
                    TemplateDataType = typeof(TTemplateData).SimpleAssemblyQualifiedName()
                };

                // The single drop becomes the data source; its fields fill the {{...}}
                // placeholders in the template.
                this.EmailTemplateProcessor.Execute(parameters, new SimpleEnumerableDataSourceFactory<TDrop>(drop));
            }
            catch (Exception ex)
            {
                this.Log.Error("Unable to send lockout notification email(s)", ex);
            }
        }
    }

    /// <summary>
    /// A class that implements <see cref="ILockoutNotificationService"/> by inserting an email
    /// into the template processor to send out a notification of a lockout. This implementation
    /// uses <see cref="DefaultLockoutNotificationInfo"/> and <see cref="LockoutNotificationTemplateData"/>
    /// for the information sent to list recipients/admins and <see cref="DefaultLockoutNotificationInfo"/>
    /// and <see cref="LockoutUserNotificationTemplateData"/>.
    /// </summary>
    public class DefaultLockoutNotificationService : LockoutNotificationService<IUser,IUserPolicy,IIdentityMvcOperationContext,DefaultLockoutNotificationInfo,LockoutNotificationTemplateData,DefaultLockoutNotificationInfo,LockoutUserNotificationTemplateData>
    {
        /// <summary>
        /// Uses DefaultLockoutNotificationInfo for both audiences and differs only in the template
        /// data for admin and user.
        /// </summary>
        public DefaultLockoutNotificationService(EmailTemplateProcessor emailTemplateProcessor, string loggerName = null) 
            : base(emailTemplateProcessor, loggerName)
        {
        }
    }

    /// <summary>
    /// Template data for a user notification of a lockout.
    /// </summary>
    /// <seealso cref="Pleasant.Templating.SimpleTemplateData{DefaultLockoutNotificationInfo}" />
    public class LockoutUserNotificationTemplateData : SimpleTemplateData<DefaultLockoutNotificationInfo>
    {
        /// <inheritdoc />
        public override string Name
        {
            // Name and description identify this template to the template processor and its
            // editor.
            get { return "Lockout User Notification"; }
        }

        /// <inheritdoc />
        public override string Description
        {
            get { return "Lockout notification alert email"; }
        }

        /// <inheritdoc />
        public override string DefaultContent(ITemplatePart contentPart)
        {
            // The To list binds to the drop's Email field, the comma-separated address list built
            // in LoadCustomData.
            if (contentPart is EmailToListContentPart)
            {
                return "{{Email}}";
            }

            if (contentPart is SubjectContentPart)
            {
                return "User Locked Out";
            }

            if (contentPart is EmailTextBodyContentPart)
            {
                return @"Your {{SiteName}} account was locked at {{StartTime}} after {{Failures}} failed login attempts.
{{ExpirationInfo}}
Contact your administrator for assistance if required.
";
            }

            if (contentPart is EmailHtmlBodyContentPart)
            {
                return @"<p>Your {{SiteName}} account was locked at {{StartTime}} after {{Failures}} failed login attempts.</p>
<p>{{ExpirationInfo}}</p>
<p>Contact your administrator for assistance if required.</p>";
            }

            // Any other content part has no default content.
            return null;
        }
    }
}
