/*
 * Deletes each selected role through the role manager and gives a per-role preview that marks
 * roles blocked by attached users or role links; no options or additional data are used.
 */
namespace BeltaTor.Enterprise.BulkActions
{
	#region

	using System.Collections.Generic;
	using System.Linq;
	using Events;
	using BeltaTor;
	using Localization;
	using Model;
	using MelveTec;
	using Pleasant.Events.Domain;
	using BeltaTor.Context;
	using BeltaTor.Model;

	#endregion

	public class DeleteRoles : BulkAction<IRole, object, object, BulkRolePreviewDelete, IIdentityOperationContext>,
		IDeleteRoles
	{
		private IRoleManager Manager { get; }

		public DeleteRoles(IRoleManager roleManager)
		{
			Manager = roleManager;
		}

		protected override void FireStartEvent(IIdentityOperationContext context, object options, int count)
		{
			DomainEvents.Raise(new BulkRoleDeleteRolesEventStart(context, count));
		}

		protected override void FireCompleteEvent(IIdentityOperationContext context, object options, int count)
		{
			DomainEvents.Raise(new BulkRoleDeleteRolesEventComplete(context, count));
		}

		protected override object LoadAdditionalData(IIdentityOperationContext context, DataRepository repo,
			object options, IEnumerable<IRole> entities)
		{
			// Deletion needs no extra data, so null is passed to Execute and Preview.
			return null;
		}

		protected override BulkExecuteResult Execute(IIdentityOperationContext context, DataRepository repo, IRole role,
			object options, object additionalData, IEnumerable<IRole> entities)
		{
			// Only IdentityOperationException becomes a failure result carrying its message; any
			// other exception propagates.
			try
			{
				Manager.Delete(role);
				return BulkExecuteResult.Passed(role);
			}
			catch (IdentityOperationException e)
			{
				return BulkExecuteResult.Failure(role, e.Message);
			}
		}

		protected override BulkRolePreviewDelete Preview(IIdentityOperationContext context, DataRepository repo,
			IRole role,
			object options, object additionalData, IEnumerable<IRole> entities)
		{
			var p = new BulkRolePreviewDelete();
			p.Id = role.Id;
			p.Name = role.Name;
			// A role with no Directory that still has direct users is marked CannotChange.
			if (role.Directory == null && role.DirectUsers.Any())
			{
				p.Status = BulkPropertyEnum.CannotChange;
				p.WarningMessage = BeltaTor_Resources.UnableToDeleteActiveRoleUsers;
			}
			// This check runs second, so when both checks apply, the parent/child role message
			// replaces the user message.
			if (role.ParentRoles.Any() || role.ChildRoles.Any())
			{
				p.Status = BulkPropertyEnum.CannotChange;
				p.WarningMessage = BeltaTor_Resources.UnableToDeleteActiveRoleRoles;
			}
			return p;
		}
	}
}
