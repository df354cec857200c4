/*
 * View-model base keyed by Int32, treating Id 0, which a null Id also reads as, as a model not yet
 * stored.
 */
using System;
using System.Linq.Expressions;
using MelveTec;

namespace Pleasant.Web.Mvc.ViewModel
{
	public abstract class VMBaseInt32<TViewModel, TModel> : VMBaseGeneric<TViewModel, TModel, Int32>
		where TViewModel : VMBaseInt32<TViewModel, TModel>, new()
		where TModel : class
	{
		protected VMBaseInt32(bool loadDefaults=true) : base(loadDefaults) { }

		protected override bool ModelExists()
		{
			return Id != 0;
		}
	}
}
