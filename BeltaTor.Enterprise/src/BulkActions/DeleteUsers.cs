/*
 * Deletes each of many users as a bulk action that takes no options and no extra data.
 * LoadAdditionalData yields null, Execute asks the user manager to delete each user, and Preview
 * flags the acting user's own account as one that cannot be deleted. The start and complete domain
 * events carry only the user count.
 */
using MelveTec;
using Pleasant.Events.Domain;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Enterprise.Events;
using BeltaTor.Enterprise.Model;
using BeltaTor.Localization;
using BeltaTor.Model;
using System;
using System.Collections.Generic;

namespace BeltaTor.Enterprise.BulkActions
{
    public class DeleteUsers : BulkAction<IUser, Object, Object, BulkUserPreviewDelete, IIdentityOperationContext>, IDeleteUsers
    {
        private IUserManager Manager { get; }

        public DeleteUsers(IUserManager userManager)
        {
            Manager = userManager;
        }

        protected override void FireStartEvent(IIdentityOperationContext context, Object options, int count) =>
            DomainEvents.Raise(new BulkUserDeleteUsersEventStart(context, count));

        protected override void FireCompleteEvent(IIdentityOperationContext context, Object options, int count) =>
            DomainEvents.Raise(new BulkUserDeleteUsersEventComplete(context, count));

        protected override Object LoadAdditionalData(IIdentityOperationContext context, DataRepository repo, Object options, IEnumerable<IUser> entities)
        {
            return null;
        }

        protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IUser user, Object options, Object additionalData, IEnumerable<IUser> entities)
        {
            // Only an IdentityOperationException is turned into a per-user failure carrying its
            // message. Any other exception thrown by Delete is not caught here.
            try
            {
                Manager.Delete(user);
                return BulkExecuteResult.Passed(user);
            }
            catch (IdentityOperationException ex)
            {
                return BulkExecuteResult.Failure(user, ex.Message);
            }
        }

        protected override BulkUserPreviewDelete Preview(IIdentityOperationContext context, DataRepository repo, IUser user, Object options, Object additionalData, IEnumerable<IUser> entities)
        {
            var preview = new BulkUserPreviewDelete();

            preview.Id = user.Id;
            preview.Name = user.DisplayName;

            // The acting user is matched by id, so their own row is marked CannotChange and given
            // a warning message. Every other user keeps the preview's default status.
            if (user.Id == context.ActingUser.GetUserId())
            {
                preview.Status = BulkPropertyEnum.CannotChange;
                preview.WarningMessage = BeltaTor_Resources.PreviewCannotDeleteUser;
            }

            return preview;
        }
    }
}
