using System;
using System.Linq.Expressions;
using MelveTec;
using Castle.ActiveRecord;
using System.Security.Cryptography;
using BeltaTor;
using BeltaTor.Model;
using Pleasant.DependencyInjection;
using Pleasant.Configuration;

namespace BelriZo.Business.Data
{
    [ActiveRecord(Lazy = true)]
    public class User : UserBase
    {
        /// <summary>
        /// Qualifies the user name with the directory alias, for example "jsmith" in a directory
        /// aliased "corp" gives "jsmith@corp"; a user with no directory keeps the bare name.
        /// </summary>
        public static readonly Expression<Func<IUser, string>> DirectoryQualifiedNameExpr =
            user => user.Directory == null ? user.UserName : user.UserName + "@" + user.Directory.Alias;

        /// <summary>
        /// Locked out only while the lockout end lies in the future; a null end date compares
        /// false, so the user counts as not locked.
        /// </summary>
        public static readonly Expression<Func<IUser, bool>> IsLockedOutExpr =
            user => user.Info.LockoutEndDate > DateTimeOffset.Now;

        /// <summary>
        /// A directory user without a unique directory id has lost its link to the directory; a
        /// local user (no directory) is never disconnected.
        /// </summary>
        public static readonly Expression<Func<IUser, bool>> IsDisconnectedExpr =
            user => user.Directory != null && string.IsNullOrEmpty(user.Info.UniqueDirectoryId);
        
        public override string Email
        {
            get => base.Email;
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                // The comparison ignores case, so changing only letter case keeps the confirmation
                // and the access stamp; the new casing is still stored below.
                if (!string.Equals(base.Email, value, StringComparison.InvariantCultureIgnoreCase))
                {
                    // A new address must be confirmed again, and the stamp change invalidates what
                    // was issued against the old one.
                    Info.EmailConfirmed = false;
                    Info.UpdateAccessStamp();
                }
                base.Email = value;
            }
        }

        public override string Phone
        {
            get => base.Phone;
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                // Same rule as Email: only a change beyond case and surrounding spaces resets
                // confirmation and the stamp.
                if (!string.Equals(base.Phone, value, StringComparison.InvariantCultureIgnoreCase))
                {
                    Info.PhoneConfirmed = false;
                    Info.UpdateAccessStamp();
                }
                base.Phone = value;
            }
        }

        public override string DisplayName
        {
            get => base.DisplayName;
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                // Renaming invalidates the current access stamp but has no confirmation flag to
                // clear.
                if (!string.Equals(base.DisplayName, value, StringComparison.InvariantCultureIgnoreCase))
                {
                    Info.UpdateAccessStamp();
                }
                base.DisplayName = value;
            }
        }

        public override string UserName
        {
            get => base.UserName;
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                // Compared after trimming and without case, so " Bob " replacing "bob" does not
                // renew the stamp.
                if (!string.Equals(base.UserName, value, StringComparison.InvariantCultureIgnoreCase))
                {
                    Info.UpdateAccessStamp();
                }
                base.UserName = value;
            }
        }

        /// <summary>
        /// The default policy of the user options, which applies to a user that has none of its own.
        /// </summary>
        public static IUserPolicy GetDefaultPolicy()
        {
            return UserOptions.GetInstance().DefaultPolicy;
        }
    }
}
