/*
 * Changes the password of one existing user, picked by the Guid given to the constructor. The
 * caller sets Password and Verify; validation rejects the save when they differ, and once
 * validation passes the user's password is replaced with a hash of Password.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MelveTec;
using Castle.ActiveRecord.Queries;
using Pleasant.Security;
using System.ComponentModel;

namespace Pleasant.Users
{
    public class ChangePasswordDataContext : DataContextBase
    {
        private Guid _userId;

        public ChangePasswordDataContext(Guid userId)
        {
            _userId = userId;
        }

        public IUser User
        {
            get
            {
                // Looked up through Single with the stored id each time the property is read.
                return Single<IUser>(_userId);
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
                // String comparison by value, so two null entries count as matching and pass this
                // check.
                if (Password != Verify)
                {
                    return new string[] { "Passwords do not match." };
                }

                return base.ValidationErrors;
            }
        }

        protected override void OnSavingAfterValidation(object sender, CancelEventArgs e)
        {
            // Base handling runs first, then the plain Password is hashed before being written to
            // User.
            base.OnSavingAfterValidation(sender, e);
            this.User.Password = PasswordEncryptor.CreatePasswordHash(Password);
        }
    }
}
