/*
 * View-model base keyed by Int64, treating Id 0, which a null Id also reads as, as a model not yet
 * stored.
 */
using System;
using System.Linq.Expressions;
using MelveTec;

namespace Pleasant.Web.Mvc.ViewModel
{
	public abstract class VMBaseInt64<TViewModel, TModel> : VMBaseGeneric<TViewModel, TModel, Int64>
		where TViewModel : VMBaseInt64<TViewModel, TModel>, new()
		where TModel : class
	{
		protected VMBaseInt64(bool loadDefaults = true) : base(loadDefaults) { }

		protected override bool ModelExists()
		{
			return Id != 0;
		}
	}
}
