/*
 * Create, read, list, update and delete operations for password profiles. Each operation opens its
 * own DataScope around a repository of IPasswordProfile models, and delete uses a
 * TransactionDataScope instead. Data moves between those models and the PasswordProfile type
 * through CopyToModel and FromDataModel. Create, update and delete require
 * EditPasswordProfilesPermission on dataContext.CurrentUser, and they record a success audit
 * through the shared _auditService before the change is flushed. Create and update also pass the
 * input through IsValidPasswordProfile first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using BelriZo.Business.Data;
using Pleasant.Authorization;
using MelveTec;

namespace BelriZo.Business.PasswordProfile
{
    public class PasswordProfileBusinessLayer : IPasswordProfileBusinessLayer
    {
        /// <summary>
        /// Read, update and delete all use this text, so every not-found case reports the same
        /// message.
        /// </summary>
        public const string ErrorMessagePasswordProfileNotFound = "Cannot find the requested Password Profile";

        private readonly IAuditService _auditService;

        public PasswordProfileBusinessLayer()
        {
            // The audit service is built here rather than passed in, so each instance of this
            // layer has its own AuditService.
            _auditService = new AuditService();
        }

        public Guid CreatePasswordProfile(BelriZoDataContext dataContext, PasswordProfile sourcePasswordProfile)
        {
            using (var scope = new DataScope())
            {
                var currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new EditPasswordProfilesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                           "\" does not have permission to create password profiles.");
                }

                // IsValidPasswordProfile writes a reason into this variable only when it fails, so
                // the empty start value is never what gets thrown.
                string validationMessage = string.Empty;
                if (!IsValidPasswordProfile(sourcePasswordProfile, ref validationMessage))
                {
                    throw new BLFaultExceptionConditionValidationFailure(validationMessage);
                }

                // The new model comes from the repository and is filled from the input by
                // CopyToModel. The Id returned at the end is read from this model after
                // SaveAndFlush.
                var java = scope.Repository.New<IPasswordProfile>();
                sourcePasswordProfile.CopyToModel(java);

                _auditService.Success(dataContext, AuditEventBase.PasswordProfileCreated, new AuditObjects(passwordProfile: java));

                scope.Repository.SaveAndFlush(java);

                return java.Id;
            }
        }

        public PasswordProfile ReadPasswordProfile(BelriZoDataContext dataContext, Guid passwordProfileGuid)
        {
            using (var scope = new DataScope())
            {
                var passwordProfile = scope.Repository.SingleOrDefault<IPasswordProfile>(passwordProfileGuid);
                if (passwordProfile == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessagePasswordProfileNotFound);
                }

                return (PasswordProfile.FromDataModel(passwordProfile));
            }
        }

        public IList<PasswordProfile> ReadPasswordProfiles(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                // ToList runs the query while the scope is still open, so the list handed back
                // does not enumerate lazily over a disposed scope.
                return
                    scope.Repository.List<IPasswordProfile>().Select(PasswordProfile.FromDataModel).ToList();
            }
        }

        public void UpdatePasswordProfile(BelriZoDataContext dataContext, PasswordProfile sourcePasswordProfile)
        {
            using (var scope = new DataScope())
            {
                // Unlike create, the lookup comes before the permission check here. A caller
                // without permission who passes an unknown id therefore gets the not-found fault
                // rather than access denied.
                var passwordProfile = scope.Repository.SingleOrDefault<IPasswordProfile>(sourcePasswordProfile.Id);
                if (passwordProfile == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessagePasswordProfileNotFound);
                }

                var currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new EditPasswordProfilesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                           "\" does not have permission to update password profiles.");
                }

                string validationMessage = string.Empty;
                if (!IsValidPasswordProfile(sourcePasswordProfile, ref validationMessage))
                {
                    throw new BLFaultExceptionConditionValidationFailure(validationMessage);
                }

                // Only these six fields decide whether anything is saved. When all six match,
                // there is no CopyToModel, no audit entry and no flush.
                if (passwordProfile.Name != sourcePasswordProfile.Name ||
                    passwordProfile.Length != sourcePasswordProfile.Length ||
                    passwordProfile.Uppercase != sourcePasswordProfile.Uppercase ||
                    passwordProfile.Lowercase != sourcePasswordProfile.Lowercase ||
                    passwordProfile.Digits != sourcePasswordProfile.Digits ||
                    passwordProfile.Symbols != sourcePasswordProfile.Symbols)
                {
                    sourcePasswordProfile.CopyToModel(passwordProfile);

                    _auditService.Success(dataContext, AuditEventBase.PasswordProfileUpdated, new AuditObjects(passwordProfile: passwordProfile));

                    scope.Repository.SaveAndFlush(passwordProfile);
                }
            }
        }

        public void DeletePasswordProfile(BelriZoDataContext dataContext, Guid passwordProfileGuid)
        {
            // The audit entry and the delete share one TransactionDataScope, which
            // FlushAndComplete finishes as the last step.
            using (var scope = new TransactionDataScope())
            {
                var passwordProfile =
                    scope.Repository.SingleOrDefault<IPasswordProfile>(passwordProfileGuid);
                if (passwordProfile == null)
                {
                    throw new BLFaultExceptionInvalidArgument(ErrorMessagePasswordProfileNotFound);
                }

                var currentUser = dataContext.CurrentUser;
                if (!currentUser.HasPermission(new EditPasswordProfilesPermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + dataContext.ActiveUserName +
                                                           "\" does not have permission to delete password profiles.");
                }

                _auditService.Success(dataContext, AuditEventBase.PasswordProfileDeleted, new AuditObjects(passwordProfile: passwordProfile));

                scope.Repository.Delete(passwordProfile);
                scope.FlushAndComplete();
            }
        }

        /// <summary>
        /// The checks run in a fixed order: name, positive length, at least one character class,
        /// then a length no smaller than the number of selected classes. The first failure sets
        /// message and returns false.
        /// </summary>
        private bool IsValidPasswordProfile(PasswordProfile passwordProfile, ref string message)
        {
            if (passwordProfile.Name.IsNullOrEmpty())
            {
                message = "Name must be defined.";
                return false;
            }

            if (passwordProfile.Length <= 0)
            {
                message = "Length must be greater than 0.";
                return false;
            }

            // This check is needed on its own. With no class selected, criteriaCount would be 0,
            // and the final length test would pass for any positive length.
            if (!passwordProfile.Uppercase && !passwordProfile.Lowercase && !passwordProfile.Digits &&
                !passwordProfile.Symbols)
            {
                message = "At least one criteria (one of Uppercase, Lowercase, Digits, Symbols) must be selected.";
                return false;
            }

            int criteriaCount = 0;
            if (passwordProfile.Uppercase)
            {
                criteriaCount++;
            }

            if (passwordProfile.Lowercase)
            {
                criteriaCount++;
            }

            if (passwordProfile.Digits)
            {
                criteriaCount++;
            }

            if (passwordProfile.Symbols)
            {
                criteriaCount++;
            }

            // Each selected class needs at least one position. Length 3 with all four classes
            // gives criteriaCount 4 and fails; Length 2 with Uppercase and Digits gives 2 and
            // passes.
            if (passwordProfile.Length < criteriaCount)
            {
                message = "Length must be greater than or equal to the number of criteria selected.";
                return false;
            }

            return true;
        }
    }
}
