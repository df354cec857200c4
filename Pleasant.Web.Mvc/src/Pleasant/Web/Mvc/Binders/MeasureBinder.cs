using System;
using System.Linq;
using System.Web.Mvc;
using Pleasant.Numeric.Measures;
using Pleasant.Web.Mvc.ViewModel.Attribute;

namespace Pleasant.Web.Mvc.Binders
{
	/// <summary>
	/// Binds a posted number to a DecimalMeasure&lt;Q&gt; or DoubleMeasure&lt;Q&gt;, in the unit that
	/// the property's [DisplayUnit] shows, else in the quantity's default unit. No value binds to
	/// null.
	/// </summary>
	public class MeasureBinder : IPleasantModelBinder
	{
		public bool AcceptsType(Type type)
		{
			return type.IsGenericType &&
			       (type.GetGenericTypeDefinition() == typeof(DecimalMeasure<>) || type.GetGenericTypeDefinition() == typeof(DoubleMeasure<>));
		}

		public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
		{
			var result = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
			if (result == null || string.IsNullOrWhiteSpace(result.AttemptedValue))
				return null;

			// Recorded before conversion so a rejected number is still shown back to the user.
			bindingContext.ModelState.SetModelValue(bindingContext.ModelName, result);
			// The quantity is the single generic argument, Q in DecimalMeasure<Q>.
			var quantityType = bindingContext.ModelType.GetGenericArguments()[0];
			// A model that is not a property, with no container or property name, finds no
			// property and so no display unit.
			var property = bindingContext.ModelMetadata.ContainerType?.GetProperty(bindingContext.ModelMetadata.PropertyName ?? string.Empty);
			var displayUnit = property?.GetCustomAttributes(typeof(DisplayUnitAttribute), true).OfType<DisplayUnitAttribute>().FirstOrDefault();
			// A null unit leaves the unit to Create, which per the summary means the quantity's
			// default.
			var unit = displayUnit != null ? DisplayMap.Instance.GetUnit(displayUnit.DisplayUnit) : null;

			try
			{
				if (bindingContext.ModelType.GetGenericTypeDefinition() == typeof(DecimalMeasure<>))
					return DecimalMeasureDynamic.Create(quantityType, (decimal)result.ConvertTo(typeof(decimal)), unit);
				return DoubleMeasureDynamic.Create(quantityType, (double)result.ConvertTo(typeof(double)), unit);
			}
			catch (Exception e)
			{
				// A conversion or creation failure becomes a model error and the value binds to
				// null instead of failing the request.
				bindingContext.ModelState.AddModelError(bindingContext.ModelName, e);
				return null;
			}
		}
	}
}
