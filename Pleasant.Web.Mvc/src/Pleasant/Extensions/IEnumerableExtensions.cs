/*
 * Turns enum items and strings into MVC SelectLists. Enum options use the item's value cast to int
 * as the value and its name as the text; string options use the string for both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pleasant.Core;

namespace Pleasant.Extensions {
  public static class IEnumerableExtensions {
    public static SelectList ToSelectList(this IEnumerable<EnumItem> list) {
      return new SelectList(list.Select(e => new {Value = (int)e.Object, Text = e.Name}), "Value", "Text");
    }
    public static SelectList ToSelectList(this IEnumerable<EnumItem> list, object selectedItem) {
      // selectedItem is cast to int, so it must hold an int or enum value; null throws.
      return new SelectList(list.Select(e => new {Value = (int)e.Object, Text = e.Name}), "Value", "Text", (int)selectedItem);
    }

    public static SelectList ToSelectList(this IEnumerable<string> list) {
      return list.ToSelectList(null);
    }
    public static SelectList ToSelectList(this IEnumerable<string> list, string selectedValue) {
      return new SelectList(list.Select(s => new System.Tuple<string, string>(s, s)), "Item1", "Item2", selectedValue);
    }
  }
}
