/*
 * Administers user policies of type TPolicy: saving and deleting them, attaching them to roles and
 * choosing the default. Each public operation converts the incoming context (and policy) to the
 * generic types, checks that the acting user holds AdministerUserPolicyPermission, validates,
 * writes through a data scope, and raises a domain event only after the write succeeded.
 * Validation and persistence steps are protected virtual, so a subclass can replace them while the
 * public methods keep the order. Storage failures are wrapped in IdentityOperationException with a
 * localized message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NHibernate;
using MelveTec;
using Pleasant.Events.Domain;
using BeltaTor.Context;
using BeltaTor.Events.Policy;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Extensions;
using BeltaTor.Localization;

namespace BeltaTor
{
    public class PolicyManager<TPolicy, TContext> : IPolicyManager where TPolicy : class, IUserPolicy where TContext : class, IIdentityOperationContext
    {
        /// <summary>
        /// A missing acting user is rejected as well as one lacking the permission. Both cases
        /// throw IdentityAuthorizationException before any data is read or written.
        /// </summary>
        protected virtual void ValidatePermissions(TContext context)
        {
            if (context.ActingUser == null || !(context.ActingUser.HasPermission(new AdministerUserPolicyPermission())))
            {
                throw new IdentityAuthorizationException(new AdministerUserPolicyPermission(), Localization.BeltaTor_Resources.PermissionDeniedModifyPolicy, context.ActingUser);
            }
        }

        /// <summary>
        /// Order matters here: authorization runs before validation, and validation before the
        /// write. The SavePolicyEvent is raised only if ExecuteSave returned without throwing.
        /// </summary>
        public void Save(IIdentityOperationContext context, IUserPolicy policy)
        {
            var typedContext = context.Convert<TContext>();
            var typedPolicy = policy.Convert<TPolicy>();
            // This guards the converted policy, so a null result from Convert is reported as a
            // null policy argument.
            if (typedPolicy == null) throw new ArgumentNullException("policy");

            ValidatePermissions(typedContext);
            ValidatePolicy(typedContext, typedPolicy);

            ExecuteSave(typedContext, typedPolicy);

            // raise event
            DomainEvents.Raise(new SavePolicyEvent(typedContext, typedPolicy));
        }

        /// <summary>
        /// Runs all three checks and gathers every message before throwing, so one
        /// IdentityValidationException lists all problems at once rather than only the first.
        /// </summary>
        protected virtual void ValidatePolicy(TContext context, TPolicy policy)
        {
            var messages = ValidatePolicyName(context, policy)
                .Concat(ValidatePasswordPolicy(context, policy))
                .Concat(ValidateLockoutPolicy(context, policy))
                .ToList();
            if (messages.Any()) throw new IdentityValidationException(messages);
        }

        /// <summary>
        /// A blank name short-circuits and skips the database query. Otherwise the name must be
        /// unique, ignoring case, among stored TPolicy rows. The row with this policy's own Id is
        /// excluded, so re-saving a policy under its unchanged name passes.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidatePolicyName(TContext context, TPolicy policy)
        {
            if (string.IsNullOrEmpty(policy.Name))
            {
                return new IdentityValidationMessage("Name", Localization.BeltaTor_Resources.NameCannotBeBlank).ToEnumerable();
            }

            using (var dataScope = new DataScope(RepoSource.Inherit<TPolicy>()))
            {
                if (dataScope.Repository.Linq<TPolicy>().Any(x => x.Name.ToLowerInvariant() == policy.Name.ToLowerInvariant() && x.Id != policy.Id))
                {
                    return new IdentityValidationMessage("Name", String.Format(Localization.BeltaTor_Resources.PolicyAlreadyExists, policy.Name)).ToEnumerable();
                }
            }

            return Enumerable.Empty<IdentityValidationMessage>();
        }

        /// <summary>
        /// Collects one message per broken rule instead of stopping at the first. A null
        /// PasswordMaxLength skips both maximum checks.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidatePasswordPolicy(TContext context, TPolicy policy)
        {
            var result = new List<IdentityValidationMessage>();
            if (policy.PasswordMinLength < 1)
            {
                result.Add(new IdentityValidationMessage("PasswordMinLength", Localization.BeltaTor_Resources.PasswordMinLengthGreaterThanOne));
            }
            if (policy.PasswordMaxLength != null && policy.PasswordMaxLength < policy.PasswordMinLength)
            {
                result.Add(new IdentityValidationMessage("PasswordMaxLength", Localization.BeltaTor_Resources.PasswordMaxLengthGreaterThanMin));
            }

            if (policy.PasswordMinLower < 0)
            {
                result.Add(new IdentityValidationMessage("PasswordMinLower", Localization.BeltaTor_Resources.PasswordMinLowerPositive));
            }
            if (policy.PasswordMinUpper < 0)
            {
                result.Add(new IdentityValidationMessage("PasswordMinUpper", Localization.BeltaTor_Resources.PasswordMinUpperPositive));
            }
            if (policy.PasswordMinDigits < 0)
            {
                result.Add(new IdentityValidationMessage("PasswordMinDigits", Localization.BeltaTor_Resources.PasswordMinDigitsPositive));
            }
            if (policy.PasswordMinSpecial < 0)
            {
                result.Add(new IdentityValidationMessage("PasswordMinSpecial", Localization.BeltaTor_Resources.PasswordMinSpecialPositive));
            }
            // The maximum must fit the summed per-class minimums. For example, minimums of 2
            // lower, 2 upper, 2 digits and 2 special sum to 8, so a maximum of 6 is rejected while
            // 8 passes.
            if (policy.PasswordMaxLength != null && policy.PasswordMaxLength < (policy.PasswordMinLower + policy.PasswordMinUpper + policy.PasswordMinDigits + policy.PasswordMinSpecial))
            {
                result.Add(new IdentityValidationMessage("PasswordMaxLength", Localization.BeltaTor_Resources.PasswordMaxGreaterThanRequiredCount));
            }
            // Variety must lie between 0 and 4 inclusive.
            if (policy.PasswordMinVariety < 0 || policy.PasswordMinVariety > 4)
            {
                result.Add(new IdentityValidationMessage("PasswordMinVariety", Localization.BeltaTor_Resources.PasswordMinVarietyInvalid));
            }
            
            // Zero is rejected along with negatives, for both the login and the OAuth token
            // timeouts.
            if (policy.LoginTimeout <= TimeSpan.Zero)
            {
                result.Add(new IdentityValidationMessage("LoginTimeout", Localization.BeltaTor_Resources.TimeoutPositive));
            }

            if (policy.OAuthTokenTimeout <= TimeSpan.Zero)
            {
                result.Add(new IdentityValidationMessage("OAuthTokenTimeout", Localization.BeltaTor_Resources.TokenTimeoutPositive));
            }

            return result;
        }

        /// <summary>
        /// LockoutMaxFailures must be at least 1. LockoutDuration is optional; when set it must be
        /// strictly positive, so a zero duration is an error but null is accepted.
        /// </summary>
        protected virtual IEnumerable<IdentityValidationMessage> ValidateLockoutPolicy(TContext context, TPolicy policy)
        {
            var result = new List<IdentityValidationMessage>();

            if (policy.LockoutMaxFailures < 1)
            {
                result.Add(new IdentityValidationMessage("LockoutMaxFailures", Localization.BeltaTor_Resources.LockoutMaxFailuresInvalid));
            }

            if (policy.LockoutDuration != null && policy.LockoutDuration <= TimeSpan.Zero)
            {
                result.Add(new IdentityValidationMessage("LockoutDuration", Localization.BeltaTor_Resources.LockoutDurationInvalid));
            }

            return result;
        }

        /// <summary>
        /// Shared by the save and delete paths to record storage failures before they are wrapped.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Opens its own data scope for the single Save call. Any exception is logged and rethrown
        /// as IdentityOperationException, carrying the original as the inner exception.
        /// </summary>
        protected virtual void ExecuteSave(TContext context, TPolicy policy)
        {
            using (var dataScope = new DataScope(RepoSource.Inherit<TPolicy>()))
            {
                try
                {
                    dataScope.Repository.Save(policy);
                }
                catch (Exception ex)
                {
                    Log.Error("Error saving policy.", ex);
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.SavePolicyFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Follows the same order as Save, but first refuses a policy whose Id is Guid.Empty, which
        /// is treated as unsaved.
        /// </summary>
        public void Delete(IIdentityOperationContext context, IUserPolicy policy)
        {
            var typedContext = context.Convert<TContext>();
            var typedPolicy = policy.Convert<TPolicy>();
            if (typedPolicy == null) throw new ArgumentNullException("policy");

            if (policy.Id == Guid.Empty)
            {
                throw new IdentityOperationException(Localization.BeltaTor_Resources.CannotDeleteUnsavedPolicy);
            }

            ValidatePermissions(typedContext);
            ValidatePolicyDelete(typedContext, typedPolicy);

            ExecuteDelete(typedContext, typedPolicy);

            // raise event
            DomainEvents.Raise(new DeletePolicyEvent(typedContext, typedPolicy));
        }

        /// <summary>
        /// Unlike save validation, this stops at the first conflict. A policy cannot be deleted
        /// while it is directly assigned to a user, used by a role, or set as the default in
        /// UserOptions, and each case has its own message.
        /// </summary>
        protected virtual void ValidatePolicyDelete(TContext context, TPolicy policy)
        {
            using (var dataScope = new DataScope(RepoSource.Inherit<TPolicy>()))
            {
                if (dataScope.Repository.Linq<IUser>().Any(x => x.DirectPolicy == policy))
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.CannotDeletePolicyAssignedUser);
                }
                if (dataScope.Repository.Linq<IRole>().Any(x => x.Policy == policy))
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.CannotDeletePolicyAssignedRole);
                }
                if (UserOptions.GetInstance().DefaultPolicy == policy)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.CannotDeleteDefaultPolicy);
                }
            }
        }
        /// <summary>
        /// Mirrors ExecuteSave: one scope per delete, with failures logged and wrapped.
        /// </summary>
        protected virtual void ExecuteDelete(TContext context, TPolicy policy)
        {
            using (var dataScope = new DataScope(RepoSource.Inherit<TPolicy>()))
            {
                try
                {
                    dataScope.Repository.Delete(policy);
                }
                catch (Exception ex)
                {
                    Log.Error("Error deleting policy.", ex);
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.DeletePolicyFailedSeeLog, ex);
                }
            }
        }

        /// <summary>
        /// Attaches an existing policy to an existing role with the given priority, inside a
        /// TransactionDataScope so both changes are flushed together.
        /// </summary>
        public void SetRolePolicy(IIdentityOperationContext context, Guid policyId, Guid roleId, int policyPriority)
        {
            var typedContext = context.Convert<TContext>();

            // Empty ids are argument errors, checked before the permission check and before any
            // lookup.
            if (policyId == Guid.Empty) throw new ArgumentOutOfRangeException("policyId");
            if (roleId == Guid.Empty) throw new ArgumentOutOfRangeException("roleId");

            ValidatePermissions(typedContext);

            using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                var policy = dataScope.Repository.SingleOrDefault<TPolicy>(policyId);
                if (policy == null)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToLocatePolicy);
                }

                var role = dataScope.Repository.SingleOrDefault<IRole>(roleId);
                if (role == null)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToLocateRole);
                }

                // The event is raised inside the try after FlushAndComplete, so an exception from
                // an event handler is also reported as UnableToUpdatePolicy. A failed flush means
                // no event is raised.
                try
                {
                    role.Policy = policy;
                    role.PolicyPriority = policyPriority;
                    dataScope.FlushAndComplete();

                    DomainEvents.Raise(new SetRolePolicyEvent(typedContext, policy, role));
                }
                catch (Exception ex)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToUpdatePolicy, ex);
                }
            }
        }

        /// <summary>
        /// Detaches whatever policy a role has and resets its priority to zero. A role that had no
        /// policy is still flushed and still raises an event, with a null old policy.
        /// </summary>
        public void RemoveRolePolicy(IIdentityOperationContext context, Guid roleId)
        {
            var typedContext = context.Convert<TContext>();

            if (roleId == Guid.Empty) throw new ArgumentOutOfRangeException("roleId");

            ValidatePermissions(typedContext);

            using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                var role = dataScope.Repository.SingleOrDefault<IRole>(roleId);
                if (role == null)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToLocateRole);
                }

                try
                {
                    // The old policy is read before clearing so the RemoveRolePolicyEvent can
                    // report which policy was removed.
                    IUserPolicy oldPolicy = role.Policy;
                    role.Policy = null;
                    role.PolicyPriority = 0;
                    dataScope.FlushAndComplete();

                    DomainEvents.Raise(new RemoveRolePolicyEvent(typedContext, oldPolicy, role));
                }
                catch (Exception ex)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToUpdatePolicy, ex);
                }
            }
        }

        /// <summary>
        /// Points the UserOptions default policy at an existing policy, then flushes the
        /// transaction scope opened here.
        /// </summary>
        public void SetDefaultPolicy(IIdentityOperationContext context, Guid policyId)
        {
            var typedContext = context.Convert<TContext>();

            if (policyId == Guid.Empty) throw new ArgumentOutOfRangeException("policyId");

            ValidatePermissions(typedContext);

            using (var dataScope = new TransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                var policy = dataScope.Repository.SingleOrDefault<TPolicy>(policyId);
                if (policy == null)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToLocatePolicy);
                }

                // Lookup failures throw before the options are touched. Only the assignment, flush
                // and event run inside the try, and their failures become
                // UnableToUpdateDefaultPolicy.
                var options = UserOptions.GetInstance();
                try
                {
                    options.DefaultPolicy = policy;
                    dataScope.FlushAndComplete();

                    DomainEvents.Raise(new SetDefaultPolicyEvent(typedContext, policy));
                }
                catch (Exception ex)
                {
                    throw new IdentityOperationException(Localization.BeltaTor_Resources.UnableToUpdateDefaultPolicy, ex);
                }
            }
        }
    }
}
