using MelveTec;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Castle.ActiveRecord.Queries;
using Pleasant.Security;
using NHibernate.Criterion;


namespace Pleasant.Users
{
    /// <summary>
    /// Holds the entries for one new user. Saving is blocked until Password and Verify match, and
    /// only the hash of Password is put on the user.
    /// </summary>
    public class AddUserDataContext : DataContextBase
    {
        /// <summary>
        /// Allows you to see and edit the User that is going to be added when you call Save.
        /// </summary>
        public IUser User
        {
            get
            {
                return this.Create(() => this.User);
            }
        }

        public String Password { get; set; }
        public String Verify { get; set; }

        /// <summary>
        /// The ValidationErrors getter returns error messages that prevent a record from being saved.
        /// </summary>
        public override IEnumerable<string> ValidationErrors
        {
            get
            {
                // This is an ordinal string comparison, so two null entries count as a match, and
                // then the base validation runs.
                if (Password != Verify)
                {
                    return new string[] { "Passwords do not match." };
                }

                return base.ValidationErrors;
            }
        }

        protected override void OnSavingAfterValidation(object sender, CancelEventArgs e)
        {
            // The hash is set only after the base validation step has run, so a save with
            // mismatched entries never reaches this line.
            base.OnSavingAfterValidation(sender, e);

            this.User.Password = PasswordEncryptor.CreatePasswordHash(Password);
        }
    }
}
