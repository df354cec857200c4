using System;
using System.Linq;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.ViewModel
{
	public abstract partial class VMDropDown<TViewModel, TModel>
	{
		/// <summary>
		/// The options with a first one for no choice, shown as optionLabel, whose value is
		/// nullValue (none when only a label is given).
		/// </summary>
		protected static SelectList GenerateSelectList<TKey>(Func<TModel, bool> predicate, Func<TModel, TKey> keySelector, string optionLabel, Guid? nullValue = null)
		{
			var items = GenerateSelectList(predicate, keySelector).Items.Cast<object>().ToList();
			if (optionLabel != null || nullValue != null)
				items.Insert(0, new { Id = nullValue, DisplayValue = optionLabel });

			return new SelectList(items, "Id", "DisplayValue");
		}
	}
}
