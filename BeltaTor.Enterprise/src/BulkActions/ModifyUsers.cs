/*
 * Bulk action that changes the enabled state and the require-password-change flag of selected
 * users, and previews which of those changes would have any effect. Each option is nullable, and a
 * null option leaves that property alone. Execute applies the password flag first and then the
 * enabled state, so a failed disable overrides an earlier success in the same result. Preview
 * works out a status for each property and then one overall status from them. No additional data
 * is loaded.
 */
using MelveTec;
using Pleasant.Events.Domain;
using BeltaTor.Context;
using BeltaTor.Enterprise.Events;
using BeltaTor.Enterprise.Model;
using BeltaTor.Localization;
using BeltaTor.Model;
using System.Collections.Generic;
using Pleasant.Extensions;

namespace BeltaTor.Enterprise.BulkActions
{
    public class ModifyUsers : BulkAction<IUser, ModifyUserOptions, object, BulkUserPreviewModify, IIdentityOperationContext>, IModifyUsers
    {
        IUserManager Manager { get; }

        public ModifyUsers(IUserManager userManager)
        {
            Manager = userManager;
        }

        protected override void FireStartEvent(IIdentityOperationContext context, ModifyUserOptions options, int count)
        {
            DomainEvents.Raise(new BulkUserModifyUsersEventStart(context, count, options));
        }

        protected override void FireCompleteEvent(IIdentityOperationContext context, ModifyUserOptions options, int count)
        {
            DomainEvents.Raise(new BulkUserModifyUsersEventComplete(context, count, options));
        }

        protected override object LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, ModifyUserOptions options, IEnumerable<IUser> entities)
        {
            // Nothing besides the options is needed, so Execute and Preview receive null for the
            // additional data.
            return null;
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IUser user, ModifyUserOptions options, object additionalData, IEnumerable<IUser> entities)
        {
            var result = new BulkExecuteResult();
            // Success is set only inside the branches below; with both options null neither branch
            // runs.
            result.Name = user.UserName;

            if (options.RequiresPasswordResetStatus.HasValue)
            {
                if (options.RequiresPasswordResetStatus == true)
                {
                    user.Info.RequiresPasswordChange = true;
                    Manager.Update(user);
                    result.Success = true;
                }
                else
                {
                    user.Info.RequiresPasswordChange = false;
                    Manager.Update(user);
                    result.Success = true;
                }
            }

            if (options.EnabledStatus.HasValue)
            {
                if (options.EnabledStatus == true)
                {
                    // Exceptions from EnableUser are not caught, unlike DisableUser below.
                    Manager.EnableUser(user);
                    result.Success = true;
                }
                else
                {
                    try
                    {
                        Manager.DisableUser(user);
                        result.Success = true;
                    }
                    catch (IdentityOperationException e)
                    {
                        result.Success = false;
                        result.Message = e.Message;
                    }
                }
            }

            return result;
        }

        protected override BulkUserPreviewModify Preview(IIdentityOperationContext context, DataRepository repo, IUser user, ModifyUserOptions options, object additionalData, IEnumerable<IUser> entities)
        {
            context.ThrowIfNull();

            var preview = new BulkUserPreviewModify()
                          {
                              Id = user.Id,
                              Name = user.DisplayName,
                          };

            if(options.EnabledStatus.HasValue == true)
            {
                // With EnabledStatus known to have a value, !options.EnabledStatus == true means a
                // disable is requested. Disabling the acting user is flagged as CannotChange with
                // a warning.
                if(user.Id == context.ActingUser.GetUserId() && !options.EnabledStatus == true)
                {
                    preview.UserStatus = BulkPropertyEnum.CannotChange;
                    preview.WarningMessage = BeltaTor_Resources.PreviewCannotDisableUser;
                }
                else if (user.Info.Disabled && !options.EnabledStatus == true)
                {
                    preview.UserStatus = BulkPropertyEnum.NoChange;
                }
                else if (!user.Info.Disabled && options.EnabledStatus.Value == true)
                {
                    preview.UserStatus = BulkPropertyEnum.NoChange;
                }
            }

            if (options.RequiresPasswordResetStatus.HasValue == true)
            {
                // NoChange when the flag already equals the requested value.
                if (user.Info.RequiresPasswordChange && options.RequiresPasswordResetStatus.Value == true)
                {
                    preview.PasswordExpiryStatus = BulkPropertyEnum.NoChange;
                }
                else if (!user.Info.RequiresPasswordChange && !options.RequiresPasswordResetStatus == true)
                {
                    preview.PasswordExpiryStatus = BulkPropertyEnum.NoChange;
                }
            }

            // With only one option set, the overall status is that property's status. With both or
            // neither set, equal statuses are copied and CannotChange wins. For example, disabling
            // an already disabled user and requiring a reset on a user without it gives NoChange
            // against the initial value, so Status stays initial.
            if(options.EnabledStatus.HasValue && !options.RequiresPasswordResetStatus.HasValue)
            {
                preview.Status = preview.UserStatus;
            }
            else if(options.EnabledStatus.HasValue == false && options.RequiresPasswordResetStatus.HasValue)
            {
                preview.Status = preview.PasswordExpiryStatus;
            }
            else if (preview.UserStatus == preview.PasswordExpiryStatus)
            {
                preview.Status = preview.UserStatus;
            }
            else if (preview.UserStatus == BulkPropertyEnum.CannotChange)
            {
                preview.Status = BulkPropertyEnum.CannotChange;
            }

            return preview;
        }
    }
}
