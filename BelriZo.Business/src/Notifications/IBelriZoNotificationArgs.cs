/*
 * Describes one notification event: the ids of the objects that caused it, a filter expression
 * over notification triggers, an action string and the earlier parent id of each object.
 */
using BeltaTor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace BelriZo.Business.Notifications
{
	public interface IBelriZoNotificationArgs
	{
		List<Guid> TriggerObjectsIds { get; }
		Expression<Func<BelriZo.Business.Data.INotificationTrigger, bool>> TriggerSelector { get; }

		string Action { get; }

		Dictionary<Guid, Guid> OldParentsIds { get; }

		Guid OldParentId(Guid triggerObjectId);
	}
}
