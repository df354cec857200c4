/*
 * Synchronises a stored reset user with its entry in a connected directory. SyncResetUser finds
 * the directory entry by the reset user's unique directory id. It runs the inherited sync
 * validation on a user copy, then checks for username and email clashes among other reset users.
 * It copies directory values onto the reset user only after every check passes. Each failure is
 * raised as an exception, so no field is changed while any check fails.
 */
using System.DirectoryServices.AccountManagement;
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.Context;
using BeltaTor.DirectoryServices;
using BeltaTor.Localization;
using BeltaTor.Validation;
using Pleasant.Reflection;

namespace BelriZo.Business
{
    public class BelriZoDirectorySync : DirectorySync<IUser, IRole, IBelriZoIdentityOperationContext>
    {
        public BelriZoDirectorySync(IEmailValidation emailValidation, IPhoneValidation phoneValidation)
            : base(emailValidation, phoneValidation)
        {
        }

        /// <summary>
        /// Returns true when at least one field of resetUser was overwritten by the directory
        /// values, false when everything already matched.
        /// </summary>
        public bool SyncResetUser(IBelriZoIdentityOperationContext context, IDirectoryConnection connection, IResetUser resetUser)
        {
            var match = connection.GetUser(resetUser.Info.UniqueDirectoryId);
            if (match == null)
            {
                throw new IdentityOperationException(string.Format(BeltaTor_Resources.DirectorySyncFailedUnableToLocate,
                    resetUser.UserName,
                    resetUser.Info.UniqueDirectoryId, resetUser.Directory.Name));
            }

            var errors = ExecuteValidateSyncUser(context, resetUser.CopyToUser(), match);
            if (errors.Any())
            {
                throw new IdentityValidationException(errors);
            }

            // ValidateResetUser returns the conflict rather than throwing it, so this caller
            // throws it itself.
            var conflict = ValidateResetUser(resetUser.Directory, match);
            if (conflict != null)
            {
                throw conflict;
            }
            
            return CopyDirectoryUserToResetUser(resetUser, match);
        }

        /// <summary>
        /// Returns the first clash found, or null. A username clash counts only within the same
        /// directory and with a different unique id. An email clash counts across all directories,
        /// excluding the reset user with this same directory and unique id.
        /// </summary>
        public IdentityValidationException ValidateResetUser(IUserDirectory directory, DirectoryUser match)
        {
            using (var scope = new DataScope(RepoSource.Inherit<IResetUser>()))
            {
                if (scope.Repository.Linq<IResetUser>().Any(
                    x => x.UserName == match.UserName && x.Directory == directory
                         && x.Info.UniqueDirectoryId != match.UniqueDirectoryId))
                {
                    return new IdentityValidationException("UserName",
                                                           "A reset user with this username already exists.");
                }
                if (scope.Repository.Linq<IResetUser>().Any(
                    x => match.Email != null && x.Email == match.Email
                         && !(x.Directory == directory && x.Info.UniqueDirectoryId == match.UniqueDirectoryId)))
                {
                    return new IdentityValidationException("Email",
                                                           "A reset user with this email already exists.");
                }
            }
            return null;
        }

        /// <summary>
        /// Username and unique id are copied whenever they differ. Display name, email and phone
        /// are copied only when the directory supplies a non-null value, so a missing directory
        /// value never clears a stored one. Example: stored email a@x with directory email null
        /// stays unchanged; directory email b@x replaces it and sets isDirty to true.
        /// </summary>
        private bool CopyDirectoryUserToResetUser(IResetUser user, DirectoryUser dirUser)
        {
            var isDirty = false;
            if (user.UserName != dirUser.UserName)
            {
                user.UserName = dirUser.UserName; isDirty = true;
            }
            if (user.Info.UniqueDirectoryId != dirUser.UniqueDirectoryId)
            {
                user.Info.UniqueDirectoryId = dirUser.UniqueDirectoryId; isDirty = true;
            }
            if (dirUser.DisplayName != null && user.DisplayName != dirUser.DisplayName)
            {
                user.DisplayName = dirUser.DisplayName; isDirty = true;
            }
            if (dirUser.Email != null && user.Email != dirUser.Email)
            {
                user.Email = dirUser.Email; isDirty = true;
            }
            if (dirUser.Phone != null && user.Phone != dirUser.Phone)
            {
                user.Phone = dirUser.Phone; isDirty = true;
            }

            if (dirUser.AdditionalFields != null)
            {
                foreach (var field in dirUser.AdditionalFields)
                {
                    // Additional fields are read and written by key through GetPropertyValue and
                    // SetPropertyValue, compared as strings; null directory values are skipped
                    // like the fixed fields.
                    if (field.Value != null && user.GetPropertyValue<string>(field.Key) != field.Value)
                    {
                        user.SetPropertyValue(field.Key, field.Value);
                        isDirty = true;
                    }
                }
            }

            return isDirty;
        }
    }
}
