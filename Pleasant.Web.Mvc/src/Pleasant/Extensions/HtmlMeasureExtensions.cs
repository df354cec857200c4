/*
 * Renders a model property through the UnitTextBox template, as an editor or as a display, and
 * gives the template the singleton of a display-unit type as the displayUnit view-data entry; it
 * can also print the unit mapped to a display unit.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using Pleasant.Numeric.Measures;

namespace Pleasant.Extensions {
  public static class HtmlMeasureExtensions {
    public static MvcHtmlString MeasureEditorFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, Type displayUnitType) {
      if (displayUnitType == null) throw new ArgumentNullException("displayUnitType");
      // The unit type must have a public static Instance property, which is read by reflection. If
      // the type lacks it, GetProperty returns null and this line throws.
      return EditorExtensions.EditorFor(helper, expression, "UnitTextBox", new {displayUnit = displayUnitType.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public).GetValue(null, null)});
    }
    public static MvcHtmlString MeasureDisplayFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, Type displayUnitType) {
      if (displayUnitType == null) throw new ArgumentNullException("displayUnitType");
      return DisplayExtensions.DisplayFor(helper, expression, "UnitTextBox", new {displayUnit = displayUnitType.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public).GetValue(null, null)});
    }

    public static MvcHtmlString UnitDisplayFor<TModel>(this HtmlHelper<TModel> helper, Type displayUnitType) {
      var displayUnit = (DisplayUnit) displayUnitType.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public).GetValue(null, null);
      var unit = DisplayMap.Instance.GetUnit(displayUnit);
      var str = unit.ToString();
      return MvcHtmlString.Create(str);
    }
  }
}
