/*
 * Holds a list of items and expressions naming their identifier and label fields. It serializes
 * them as an object with identifier, label and items keys, using the Kendo serializer from the
 * service locator. The label field falls back to the identifier field when it is not set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using Kendo.Mvc.Infrastructure;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Dojo {
  public class DojoDataList<T> : IDojoDataList {
    private Expression<Func<T, object>> _labelField;

    public IEnumerable<T> Items { get; set; }
    public Expression<Func<T, object>> IdentifierField { get; set; }
    public Expression<Func<T, object>> LabelField {
      get { return _labelField ?? IdentifierField; }
      set { _labelField = value; }
    }

    public DojoDataList(Expression<Func<T, object>> identifierField, IEnumerable<T> items) {
      IdentifierField = identifierField;
      Items = items;
    }
    public string IdentifierFieldName {
      get {
        return GetFieldName(IdentifierField);
      }
    }
    public string LabelFieldName {
      get {
        return GetFieldName(LabelField);
      }
    }
    protected static string GetFieldName(Expression<Func<T, object>> expr) {
      MemberExpression body;
      // A value-type member such as an int is boxed to object, which wraps it in a Convert node,
      // so that node is unwrapped here. For x => x.Id this gives Id, x => x.A.B gives only B, and
      // any body that is not a member access throws InvalidCastException.
      if (expr.Body.NodeType == ExpressionType.Convert) {
        body = (MemberExpression)((UnaryExpression)expr.Body).Operand;
      } else {
        body = (MemberExpression)expr.Body;
      }
      return body.Member.Name;
    }

    protected virtual Dictionary<string, object> GetJsonObject() {
      var jsonObject = new Dictionary<string, object>();
      jsonObject["identifier"] = IdentifierFieldName;
      jsonObject["label"] = LabelFieldName;
      jsonObject["items"] = Items.ToList();
      return jsonObject;
    }

    public string ToJson() {
      return Service.Get<IJavaScriptInitializer>().CreateSerializer().Serialize(GetJsonObject());
    }

    public override string ToString() {
      return ToJson();
    }
  }
}
