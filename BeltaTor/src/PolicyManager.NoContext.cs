/*
 * Validates and stores user policies of one concrete type TPolicy, deletes them when no user, role
 * or default setting refers to them, and assigns them to roles or as the default policy. Each
 * public operation checks its arguments, then calls ValidatePermissions against
 * ClaimsPrincipal.Current, then does its data work inside a fresh data scope, and ends by raising
 * a domain event that carries the current principal. Save and Delete convert the incoming
 * IUserPolicy to TPolicy and split their work into virtual validate and execute steps, so a
 * subclass can override either one. Data failures are rethrown as IdentityOperationException with
 * the original as inner exception.
 */
namespace BeltaTor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Claims;
    using Pleasant.Authorization;
    using MelveTec;
    using Pleasant.Events.Domain;
    using Pleasant.Extensions;
    using BeltaTor.Events.Policy;
    using BeltaTor.Localization;
    using BeltaTor.Model;
    using Pleasant.Logging;
    using NHibernate.Linq;

    /// <summary>
    /// Provides capabilities for policy management, such as creation, deletion, and role relationship management.
    /// </summary>
    public class PolicyManager<TPolicy> : IPolicyManager
        where TPolicy : class, IUserPolicy
    {
        /// <summary>
        /// A single static logger is shared by every closed generic type of this class; it is used
        /// only by the save and delete execute steps.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Validates that the currently logged in user has the ability to modify policies.
        /// </summary>
        protected virtual void ValidatePermissions()
        {
            // ClaimsPrincipal.Current is null when no principal is attached, and that case is
            // denied like a principal without the permission.
            var user = ClaimsPrincipal.Current;
            if ((user == null) || (user.HasPermission(new AdministerUserPolicyPermission()) == false))
            {
                throw new IdentityAuthorizationException(
                    new AdministerUserPolicyPermission(),
                    BeltaTor_Resources.PermissionDeniedModifyPolicy);
            }
        }

        #region Save (Create & Update)

        /// <summary>
        /// Saves the specified policy.
        /// </summary>
        public void Save(IUserPolicy policy)
        {
            // convert to TPolicy
            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }

            // Conversion happens before the permission check, so a policy that cannot be converted
            // fails first, whatever the caller's rights.
            var typed = policy.Convert<TPolicy>();

            this.ValidatePermissions();

            this.ValidatePolicy(typed);

            // Reached only when validation threw nothing, so invalid settings are never written.
            this.ExecuteSave(typed);

            // we must use the typed version to make sure no one is attempting to upcast us to a superclass
            DomainEvents.Raise(new SavePolicyEvent(ClaimsPrincipal.Current, typed));
        }

        /// <summary>
        /// Validates that the specified policy settings are allowed. If the values are not allowed, an exception is thrown.
        /// Additonal policy vaidation may be handled outside this method.
        /// </summary>
        protected virtual void ValidatePolicy(TPolicy policy)
        {
            // ToList runs all three validators before the Any check, so the name query runs once
            // and every problem is reported together in one exception rather than stopping at the
            // first.
            var validationResults = this.ValidatePolicyName(policy).Concat(this.ValidatePasswordPolicy(policy))
                .Concat(this.ValidateLockoutPolicy(policy)).ToList();
            if (validationResults.Any())
            {
                throw new IdentityValidationException(validationResults);
            }
        }

        /// <summary>
        /// Returns at most one message: a blank name stops here without querying, and otherwise a
        /// case-insensitive duplicate is looked for among the other stored policies.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidatePolicyName(TPolicy policy)
        {
            if (string.IsNullOrEmpty(policy.Name))
            {
                return new IdentityValidationMessage("Name", BeltaTor_Resources.NameCannotBeBlank).ToEnumerable();
            }

            // make sure the name isn't already used
            using (var scope = new DataScope(RepoSource.Inherit<TPolicy>()))
            {
                var existing = scope.Repository.Linq<TPolicy>();
                var name = policy.Name.ToLowerInvariant();

                // Excluding the same Id lets an existing policy be saved again under its own name.
                // For example, if "Standard" is stored with Id A, saving "standard" with Id A
                // passes, but saving it with any other Id yields the duplicate message.
                if (existing.Any(x => (x.Name.ToLowerInvariant() == name) && (x.Id != policy.Id)))
                {
                    return new IdentityValidationMessage(
                        "Name",
                        string.Format(BeltaTor_Resources.PolicyAlreadyExists, policy.Name)).ToEnumerable();
                }
            }

            return Enumerable.Empty<IdentityValidationMessage>();
        }

        /// <summary>
        /// Each rule is checked on its own and adds its own message, so one policy can produce
        /// several messages, including two for PasswordMaxLength.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidatePasswordPolicy(TPolicy policy)
        {
            // validate min length
            var results = new List<IdentityValidationMessage>();

            if (policy.PasswordMinLength < 1)
            {
                results.Add(new IdentityValidationMessage(
                    "PasswordMinLength",
                    BeltaTor_Resources.PasswordMinLengthGreaterThanOne));
            }

            // validate max length
            if ((policy.PasswordMaxLength != null) && (policy.PasswordMaxLength < policy.PasswordMinLength))
            {
                // A null PasswordMaxLength means no upper bound, and this rule and the total-count
                // rule below are then skipped. With a minimum of 8, a maximum of 6 fails here.
                results.Add(new IdentityValidationMessage(
                    "PasswordMaxLength",
                    BeltaTor_Resources.PasswordMaxLengthGreaterThanMin));
            }

            // validate min characters
            if (policy.PasswordMinLower < 0)
            {
                results.Add(new IdentityValidationMessage(
                    "PasswordMinLower",
                    BeltaTor_Resources.PasswordMinLowerPositive));
            }

            if (policy.PasswordMinUpper < 0)
            {
                results.Add(new IdentityValidationMessage(
                    "PasswordMinUpper",
                    BeltaTor_Resources.PasswordMinUpperPositive));
            }

            if (policy.PasswordMinDigits < 0)
            {
                results.Add(new IdentityValidationMessage(
                    "PasswordMinDigits",
                    BeltaTor_Resources.PasswordMinDigitsPositive));
            }

            if (policy.PasswordMinSpecial < 0)
            {
                results.Add(new IdentityValidationMessage(
                    "PasswordMinSpecial",
                    BeltaTor_Resources.PasswordMinSpecialPositive));
            }

            // password max is at least total specific character counts
            if (policy.PasswordMaxLength.HasValue)
            {
                // The maximum must leave room for every required character. For example, 2 lower +
                // 2 upper + 2 digits + 1 special gives a total of 7, so a maximum of 6 adds a
                // message, while 7 passes.
                var total = policy.PasswordMinLower + policy.PasswordMinUpper + policy.PasswordMinDigits +
                                        policy.PasswordMinSpecial;
                if (policy.PasswordMaxLength < total)
                {
                    results.Add(new IdentityValidationMessage(
                        "PasswordMaxLength",
                        BeltaTor_Resources.PasswordMaxGreaterThanRequiredCount));
                }
            }

            // validate min variety in range
            if ((policy.PasswordMinVariety < 0) || (policy.PasswordMinVariety > 4))
            {
                // The accepted range is 0 to 4 inclusive; values such as -1 or 5 are rejected.
                results.Add(new IdentityValidationMessage(
                    "PasswordMinVariety",
                    BeltaTor_Resources.PasswordMinVarietyInvalid));
            }

            // Both timeouts must be strictly positive; TimeSpan.Zero is rejected just like a
            // negative span.
            if (policy.LoginTimeout <= TimeSpan.Zero)
            {
                results.Add(new IdentityValidationMessage(
                    "LoginTimeout",
                    BeltaTor_Resources.TimeoutPositive));
            }

            if (policy.OAuthTokenTimeout <= TimeSpan.Zero)
            {
                results.Add(new IdentityValidationMessage(
                    "OAuthTokenTimeout",
                    BeltaTor_Resources.TokenTimeoutPositive));
            }

            return results;
        }

        /// <summary>
        /// LockoutMaxFailures must be at least 1. LockoutDuration may be null, which skips its
        /// check, but a value that is present must be greater than zero.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidateLockoutPolicy(TPolicy policy)
        {
            var results = new List<IdentityValidationMessage>();

            if (policy.LockoutMaxFailures < 1)
            {
                results.Add(new IdentityValidationMessage(
                    "LockoutMaxFailures",
                    BeltaTor_Resources.LockoutMaxFailuresInvalid));
            }

            if ((policy.LockoutDuration != null) && (policy.LockoutDuration <= TimeSpan.Zero))
            {
                // The duration check runs only when a value is present, so a null LockoutDuration
                // passes without a message.
                results.Add(new IdentityValidationMessage(
                    "LockoutDuration",
                    BeltaTor_Resources.LockoutDurationInvalid));
            }

            return results;
        }

        /// <summary>
        /// Any repository error is logged with its details and rethrown as
        /// IdentityOperationException, keeping the original as inner exception so callers see a
        /// single exception type.
        /// </summary>
        protected virtual void ExecuteSave(TPolicy policy)
        {
            using (var scope = new DataScope(RepoSource.Inherit<TPolicy>()))
            {
                try
                {
                    scope.Repository.Save(policy);
                }
                catch (Exception ex)
                {
                    Log.Error("Error saving policy.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.SavePolicyFailedSeeLog, ex);
                }
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes the specified policy.
        /// </summary>
        public void Delete(IUserPolicy policy)
        {
            // convert to TPolicy
            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }

            // A policy with an empty Id has never been stored, so it is refused before conversion
            // and before the permission check.
            if (policy.Id == Guid.Empty)
            {
                throw new IdentityOperationException(BeltaTor_Resources.CannotDeleteUnsavedPolicy);
            }

            // From here on, Delete follows the same order as Save: convert, check permissions,
            // validate, then execute and raise the event.
            var typed = policy.Convert<TPolicy>();

            this.ValidatePermissions();

            this.ValidatePolicyDelete(typed);

            this.ExecuteDelete(typed);

            // we must use the typed version to make sure no one is attempting to upcast us to a superclass
            DomainEvents.Raise(new DeletePolicyEvent(ClaimsPrincipal.Current, typed));
        }

        /// <summary>
        /// Validates that the requested policy can be deleted. If it can not, an exception is thrown.
        /// </summary>
        protected virtual void ValidatePolicyDelete(TPolicy policy)
        {
            // The three checks run in order and throw on the first match, so a policy used by a
            // user reports only that reason, even if a role or the default setting also uses it.
            using (var scope = new DataScope(RepoSource.Inherit<TPolicy>()))
            {
                // ensure policy is not associated with any users
                if (scope.Repository.Linq<IUser>().Any(x => x.DirectPolicy == policy))
                {
                        throw new IdentityOperationException(
                            BeltaTor_Resources.CannotDeletePolicyAssignedUser);
                }

                // ensure policy is not associated with any roles
                if (scope.Repository.Linq<IRole>().Any(x => x.Policy == policy))
                {
                    throw new IdentityOperationException(
                        BeltaTor_Resources.CannotDeletePolicyAssignedRole);
                }

                // ensure not the default policy
                if (UserOptions.GetInstance().DefaultPolicy == policy)
                {
                    // This check reads UserOptions and not the repository, though it still runs
                    // inside the scope opened above.
                    throw new IdentityOperationException(
                        BeltaTor_Resources.CannotDeleteDefaultPolicy);
                }
            }
        }

        /// <summary>
        /// Mirrors ExecuteSave: repository errors are logged and rethrown as
        /// IdentityOperationException with the original as inner exception.
        /// </summary>
        protected virtual void ExecuteDelete(TPolicy policy)
        {
            using (var scope = new DataScope(RepoSource.Inherit<TPolicy>()))
            {
                try
                {
                    scope.Repository.Delete(policy);
                }
                catch (Exception ex)
                {
                    Log.Error("Error deleting policy.", ex);
                    throw new IdentityOperationException(BeltaTor_Resources.DeletePolicyFailedSeeLog, ex);
                }
            }
        }

        #endregion

        #region SetRolePolicy

        /// <summary>
        /// Set the policy for a specified role.
        /// </summary>
        public void SetRolePolicy(Guid policyId, Guid roleId, int policyPriority)
        {
            // Empty Guids are rejected before the permission check and before any lookup; missing
            // records are reported later as IdentityOperationException.
            if (policyId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("policyId");
            }

            if (roleId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("roleId");
            }

            this.ValidatePermissions();

            // Both lookups and the update share one transactional scope, so the role change is
            // committed only by FlushAndComplete.
            using (var scope = new TransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                var policy = scope.Repository.SingleOrDefault<TPolicy>(policyId);
                if (policy == null)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToLocatePolicy);
                }

                var role = scope.Repository.SingleOrDefault<IRole>(roleId);
                if (role == null)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateRole);
                }

                // policyPriority is stored exactly as given, with no range check. The event is
                // raised inside the try block after FlushAndComplete, so an exception thrown by an
                // event handler is also rethrown as UnableToUpdatePolicy.
                try
                {
                    role.Policy = policy;
                    role.PolicyPriority = policyPriority;
                    scope.FlushAndComplete();

                    DomainEvents.Raise(new SetRolePolicyEvent(ClaimsPrincipal.Current, policy, role));
                }
                catch (Exception ex)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToUpdatePolicy, ex);
                }
            }
        }

        #endregion

        #region RemoveRolePolicy

        /// <summary>
        /// Remove the policy for a specified role.
        /// </summary>
        public void RemoveRolePolicy(Guid roleId)
        {
            if (roleId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("roleId");
            }

            this.ValidatePermissions();

            using (var scope = new TransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                var role = scope.Repository.SingleOrDefault<IRole>(roleId);
                if (role == null)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToLocateRole);
                }

                try
                {
                    // The old policy is captured before it is cleared so the event can report
                    // which policy was removed; it is null if the role had none.
                    var policy = role.Policy;
                    role.Policy = null;
                    // Resetting the priority to 0 along with clearing the policy leaves no stale
                    // priority on the role.
                    role.PolicyPriority = 0;
                    scope.FlushAndComplete();

                    DomainEvents.Raise(new RemoveRolePolicyEvent(ClaimsPrincipal.Current, policy, role));
                }
                catch (Exception ex)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToUpdatePolicy, ex);
                }
            }
        }

        #endregion

        #region SetDefultPolicy

        /// <summary>
        /// Set the default policy.
        /// </summary>
        public void SetDefultPolicy(Guid policyId)
        {
            if (policyId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("policyId");
            }

            this.ValidatePermissions();

            using (var scope = new TransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                var policy = scope.Repository.SingleOrDefault<TPolicy>(policyId);
                if (policy == null)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToLocatePolicy);
                }

                // The options object is changed inside the transactional scope and flushed with
                // it. Errors from the flush or from event handlers are rethrown as
                // UnableToUpdateDefaultPolicy.
                var options = UserOptions.GetInstance();

                try
                {
                    options.DefaultPolicy = policy;
                    scope.FlushAndComplete();

                    DomainEvents.Raise(new SetDefaultPolicyEvent(ClaimsPrincipal.Current, policy));
                }
                catch (Exception ex)
                {
                    throw new IdentityOperationException(BeltaTor_Resources.UnableToUpdateDefaultPolicy, ex);
                }
            }
        }

        #endregion
    }
}
