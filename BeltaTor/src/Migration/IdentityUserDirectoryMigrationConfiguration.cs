/*
 * Supplies a fixed identity configuration for directory migration: no user limit, email not
 * required, directory support enabled and directory password changes allowed. All the other
 * members throw NotSupportedException, so code that receives this object must read only those
 * four.
 */
using BeltaTor.Model;
using System;
using System.Collections.Generic;

namespace BeltaTor.Migration
{
    internal class IdentityUserDirectoryMigrationConfiguration : IIdentityConfiguration
    {
        public int? MaxUserLimit
        {
            get { return null; }
        }

        public EmailSupportStatus EmailSupportStatus
        {
            get { return EmailSupportStatus.NotRequired; }
        }

        public DirectorySupportStatus DirectorySupportStatus
        {
            get { return DirectorySupportStatus.Enabled; }
        }

        public bool AllowDirectoryUserPasswordChanges
        {
            get { return true; }
        }

        public bool EmailConfirmationRequired
        {
            get { throw new NotSupportedException(); }
        }

        public bool ManualConfirmationRequired
        {
            get { throw new NotSupportedException(); }
        }

        public bool AllowRememberMe
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// No initial roles are defined for migration; this method throws for any TRole.
        /// </summary>
        public IEnumerable<TRole> GetInitialRoles<TRole>() where TRole : class, IRole
        {
            throw new NotSupportedException();
        }

        public TPolicy GetDefaultPolicy<TPolicy>() where TPolicy : class, IUserPolicy
        {
            throw new NotSupportedException();
        }
    }
}
