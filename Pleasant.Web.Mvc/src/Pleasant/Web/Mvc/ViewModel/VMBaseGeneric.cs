/*
 * Gives the view model a strongly typed Id stored in the untyped base Id; a null stored value
 * reads as default(TIdentifier), such as 0 for Int32 or Guid.Empty for Guid.
 */
using System.Linq.Expressions;
using MelveTec;

namespace Pleasant.Web.Mvc.ViewModel
{
	public abstract class VMBaseGeneric<TViewModel, TModel, TIdentifier> : VMBaseDynamic<TViewModel, TModel>
		where TViewModel : VMBaseGeneric<TViewModel, TModel, TIdentifier>, new()
		where TModel : class
	{
		public VMBaseGeneric(bool loadDefaults)
			: base(loadDefaults)
		{}

		public virtual TIdentifier Id
		{
			get 
			{ 
				object value = base.Id;
				if (value == null)
				{
					value = default(TIdentifier);
				}
				// Unboxing needs the stored object to be exactly TIdentifier, so a boxed long
				// stored for an Int32 identifier throws InvalidCastException.
				return (TIdentifier)value; 
			}
			set {base.Id = value;}
		}
	}
}
