/*
 * View-model base keyed by a Guid, where Guid.Empty, which a null Id also reads as, marks a model
 * not yet stored.
 */
using System;
using System.Linq.Expressions;
using MelveTec;

namespace Pleasant.Web.Mvc.ViewModel
{
	public abstract class VMBase<TViewModel, TModel> : VMBaseGeneric<TViewModel, TModel, System.Guid>
		where TViewModel : VMBase<TViewModel, TModel>, new()
		where TModel : class
	{
		protected VMBase(bool loadDefaults=true) : base(loadDefaults)  { }

		protected override bool ModelExists()
		{
			return Id != Guid.Empty;
		}
	}
}
