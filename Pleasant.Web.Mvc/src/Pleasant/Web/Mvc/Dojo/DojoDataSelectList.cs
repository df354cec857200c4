/*
 * Extends the data list with the fields a select widget needs: a search field that falls back to
 * the identifier field, optional help fields, and a label type that starts as Text.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Pleasant.Web.Mvc.Dojo {

  public class DojoDataSelectList<T> : DojoDataList<T>, IDojoDataSelectList {
    private Expression<Func<T, object>> _searchField;

    public Expression<Func<T, object>> SearchField {
      get { return _searchField ?? IdentifierField; }
      set { _searchField = value; }
    }
    public LabelType LabelFieldType { get; set; }
    public Expression<Func<T, object>> HelpField { get; set; }
    public Expression<Func<T, object>> HelpAnchorField { get; set; }

    public string HelpFieldName {
      get {
        if (HelpField == null) return null;
        return GetFieldName(HelpField);
      }
    }

    public string HelpAnchorFieldName {
      get {
        if (HelpAnchorField == null) return null;
        return GetFieldName(HelpAnchorField);
      }
    }
    public string SearchFieldName {
      get {
        return GetFieldName(SearchField);
      }
    }

    public DojoDataSelectList(Expression<Func<T, object>> identifierField, IEnumerable<T> items) : base(identifierField, items) {
      LabelFieldType = LabelType.Text;
    }

    /// <summary>
    /// Adds keys to the base object: helpAttr only when a help field is set, and searchAttr always,
    /// so when no search field is set it names the identifier field.
    /// </summary>
    protected override Dictionary<string, object> GetJsonObject() {
      var jsonObject = base.GetJsonObject();
      if (HelpFieldName != null) {
        jsonObject["helpAttr"] = HelpFieldName;
      }
      jsonObject["searchAttr"] = SearchFieldName;
      return jsonObject;
    }
  }
}
