using System;
using System.Web.Mvc;
using Pleasant.Core;

namespace Pleasant.Web.Mvc.Binders
{
	/// <summary>
	/// Binds a DtzRange from its posted Start and End (times with their offset, seen in the local
	/// zone) and their StartInclusive and EndInclusive flags (by default the start is in the range
	/// and the end is not). Without both Start and End there is no range.
	/// </summary>
	public class DtzRangeBinder : IPleasantModelBinder
	{
		public bool AcceptsType(Type type)
		{
			return type == typeof(DtzRange);
		}

		public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
		{
			var start = Value<DateTimeOffset?>(bindingContext, "Start");
			var end = Value<DateTimeOffset?>(bindingContext, "End");
			if (start == null || end == null)
				return null;

			return new DtzRange(new Dtz(start.Value), new Dtz(end.Value),
				Value<bool?>(bindingContext, "StartInclusive") ?? true,
				Value<bool?>(bindingContext, "EndInclusive") ?? false);
		}

		private static T Value<T>(ModelBindingContext bindingContext, string name)
		{
			var key = string.IsNullOrEmpty(bindingContext.ModelName) ? name : bindingContext.ModelName + "." + name;
			var result = bindingContext.ValueProvider.GetValue(key);
			if (result == null || string.IsNullOrWhiteSpace(result.AttemptedValue))
				return default(T);

			bindingContext.ModelState.SetModelValue(key, result);
			return (T)result.ConvertTo(typeof(T));
		}
	}
}
