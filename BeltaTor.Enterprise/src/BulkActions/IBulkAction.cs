/*
 * Contract for a bulk operation over entities given by Guid: Preview returns TPreview items and
 * Execute returns BulkExecuteResult items, both from the same context, repository, ids and
 * options.
 */
namespace BeltaTor.Enterprise.BulkActions
{
	#region

	using System;
	using System.Collections.Generic;
	using MelveTec;
	using BeltaTor.Context;
	using Model;

	#endregion

	public interface IBulkAction<in TOptions, out TPreview>
	{
		IEnumerable<TPreview> Preview(IIdentityOperationContext context, DataRepository repo, IEnumerable<Guid> entityIds,
			TOptions options);

		IEnumerable<BulkExecuteResult> Execute(IIdentityOperationContext context, DataRepository repo, IEnumerable<Guid> entityIds,
			TOptions options);
	}
}
