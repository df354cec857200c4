/*
 * Alerts administrators when a user's password is reset, but only if the challenge policy on that
 * user's applied policy asks for admin alerts. GetBaseEmailMessage resolves the applied policy
 * from the identity configuration, refreshes it, and returns either a template message or null.
 * Send stops on null; otherwise it collects the email addresses of users holding the
 * administer-users permission and fires a trigger with one copy of the message per address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.Templates;
using Pleasant.Activation;
using MelveTec;
using BeltaTor;
using Pleasant.Processing;
using Pleasant.Processing.Triggers;
using Quartz.Util;
using AdministerUsersPermission = BeltaTor.AdministerUsersPermission;

namespace BelriZo.Business.SelfServePasswordReset.Emails
{
    /// <summary>
    /// The trigger type passed to FireTrigger for reset alerts; it supplies only the name and
    /// description.
    /// </summary>
    class ResetEmailProcessTrigger : Pleasant.Processing.Triggers.Trigger<PasswordResetMessageData>
    {

        public override string Description
        {
            
            get { return $"Trigger used to send password reset emails."; }

        }



        public override string Name
        {
            
            get { return "Password Reset Trigger"; }

        }

    }

    public class PasswordResetEmailService : IPasswordResetEmailService
    {
        protected readonly Lazy<IProcessingEngine> _engine;
        private readonly IIdentityConfigurationSource _ics;

        /// <summary>
        /// Unlike the engine, the identity configuration source is not null-checked.
        /// </summary>
        public PasswordResetEmailService(Lazy<IProcessingEngine> engine, IIdentityConfigurationSource ics)
        {
            if (engine == null)
                throw new ArgumentNullException("engine");
            _engine = engine;
            _ics = ics;
        }

        /// <summary>
        /// Calls Build on every read, so each policy lookup uses a freshly built configuration.
        /// </summary>
        private IIdentityConfiguration IdentityConfiguration
        {
            get { return _ics.Build(); }
        }


        public void Send(BelriZoDataContext dataContext, IUser user)
        {
            var message = GetBaseEmailMessage(dataContext, user);
            if (message == null)
                return;
            using (var dataScope = new DataScope())
            {
                // Every user with the administer-users permission counts as an administrator here,
                // and each check creates a new permission instance.
                var admins = dataScope.Repository.List<IUser>().Where(x => x.HasPermission(new AdministerUsersPermission()));
                // Admins whose email is null or whitespace are skipped, and duplicates are not
                // removed: two admins sharing an address send that address two messages.
                var emails = admins.Select(x => x.Email).Where(x=>!x.IsNullOrWhiteSpace());
                // Each copy carries the same policy title, user name and subject; only the
                // recipient differs.
                var data = emails.Select(email => new PasswordResetMessageData { ChallengePolicy = message.ChallengePolicy, User = message.User, Subject = message.Subject, RecipientEmail = email });
                _engine.Value.FireTrigger<ResetEmailProcessTrigger>(new SimpleEnumerableDataSourceFactory<PasswordResetMessageData>(data));
            }
        }

        public PasswordResetMessageData GetBaseEmailMessage(BelriZoDataContext dataContext, IUser user)
        {
            using (var dataScope = new DataScope())
            {
                var userPolicy = user.GetAppliedUserPolicy(IdentityConfiguration);
                // The applied policy is refreshed through this scope before its ChallengePolicy is
                // read.
                dataScope.Repository.Refresh(userPolicy);
                // A null return means the applied policy has no challenge policy or does not ask
                // for admin alerts, and Send then queues nothing.
                if (userPolicy.ChallengePolicy?.AlertAdmins != true)
                    return null;
                // The policy is carried by its title and the user by user name, not as objects.
                var message = new PasswordResetMessageData
                              {ChallengePolicy = userPolicy.ChallengePolicy.Title, User = user.UserName, Subject = "Pleasant Password Server: Password Reset Alert"};
                return message;
            }

        }

	}
}
