/*
 * Drop-down view-model base that turns TModel entities into MVC SelectList objects, with values
 * from Id and text from DisplayValue. The static properties and overloads all funnel into
 * GenerateSelectList. It reads entities through a DataScope repository, optionally filters and
 * orders them, and converts each one through FromModel. The Nullable variants also pass
 * Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using MelveTec;

namespace Pleasant.Web.Mvc.ViewModel
{
	public abstract partial class VMDropDown<TViewModel, TModel> : VMBase<TViewModel, TModel>
		where TViewModel : VMBase<TViewModel, TModel>, new()
		where TModel : class
	{
		private ModelMap IdMap;
		private ModelMap DisplayValueMap;

		public string DisplayValue { get; set; }

		public static SelectList OptionsList
		{
			get
			{
				return GenerateSelectList<object>(null, null);
			}
		}

		public static SelectList SelectListItems()
		{
			return GenerateSelectList<object>(null, null);
		}

		public static SelectList SelectListItems(string optionLabel)
		{
			return GenerateSelectList<object>(null, null, optionLabel);
		}

		public static SelectList SelectListItems(Func<TModel, bool> predicate)
		{
			return GenerateSelectList<object>(predicate, null);
		}

		public static SelectList SelectListItems(Func<TModel, bool> predicate, string optionLabel)
		{
			return GenerateSelectList<object>(predicate, null, optionLabel);
		}

		public static SelectList SelectListItems<TKey>(Func<TModel, bool> predicate, Func<TModel, TKey> keySelector)
		{
			return GenerateSelectList(predicate, keySelector);
		}

		public static SelectList SelectListItems<TKey>(Func<TModel, bool> predicate, Func<TModel, TKey> keySelector, string optionLabel)
		{
			return GenerateSelectList(predicate, keySelector, optionLabel);
		}
		
		public static SelectList NullableOptionsList
		{
			get
			{
				return GenerateSelectList<object>(null, null, null, Guid.Empty);
			}
		}

		public static SelectList NullableSelectListItems(string optionLabel = null)
		{
			return GenerateSelectList<object>(null, null, optionLabel, Guid.Empty);
		}

		public static SelectList NullableSelectListItems(Func<TModel, bool> predicate, string optionLabel = null)
		{
			return GenerateSelectList<object>(predicate, null, optionLabel, Guid.Empty);
		}

		public static SelectList NullableSelectListItems<TKey>(Func<TModel, bool> predicate, Func<TModel, TKey> keySelector, string optionLabel = null)
		{
			return GenerateSelectList(predicate, keySelector, optionLabel, Guid.Empty);
		}
		
		protected static SelectList GenerateSelectList<TKey>(Func<TModel, bool> predicate, Func<TModel, TKey> keySelector)
		{
			using (DataScope ds = new DataScope())
			{
				//Query
				IEnumerable<TModel> query = null;
				IQueryable<TModel> source = ds.Repository.Linq<TModel>();

				// The predicate and keySelector are delegates, not expressions, so Where and
				// OrderBy bind to the Enumerable versions and filter and sort in memory as the
				// repository query is enumerated.
				if (predicate != null)
				{
					query = source.Where(predicate);
				}

				if (keySelector != null)
				{
					query = (query ?? source).OrderBy(keySelector);
				}
				// With neither argument, every entity from the source is listed unfiltered, in the
				// order the source returns them.
				query = query ?? source;

				//Return SelectList with list given
				return new SelectList(FromModel(query).ToList(), "Id", "DisplayValue");
			}
		}

		protected VMDropDown(Expression<Func<TModel, object>> idExp, Expression<Func<TModel, object>> displayValueExp)
			: base(false)
		{
			IdMap = ModelMap(idExp);
			DisplayValueMap = ModelMap(displayValueExp);

			LoadDefaults();
		}
	}
}
