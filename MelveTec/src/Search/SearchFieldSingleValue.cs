/*
 * Base for criteria holding one Value, leaving the clause text to subclasses. HqlParameters binds
 * that same Value once for every placeholder in the subclass clause, counted with alias x. Save
 * and Load carry Value in a Value element beside IsEnabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pleasant.Extensions;
using System.Linq.Expressions;

namespace MelveTec.Search
{
	public abstract class SearchFieldSingleValue<TParam, TValue, TResult> : SearchField<TParam, TResult>
	{
		protected SearchFieldSingleValue(string name, string toolTip, Func<TValue, XElement> serializeValue, Func<XElement, TValue> deserializeValue, params Expression<Func<TResult, TParam>>[] parameters)
			: base(name, toolTip, parameters)
		{
			SerializeValue = serializeValue;

			DeserializeValue = deserializeValue;
		}

		public TValue Value { get; set; }

		public override IEnumerable<object> HqlParameters
		{
			get
			{
				IList<object> l = new List<object>();

				for (int i = 0; i < GetHqlString("x").Count(c => c == '?'); i++)
				{
					l.Add(Value);
				}

				return l;
			}
		}

		public override XElement Save()
		{
			XElement st = base.Save();
			st.Add(new XElement("Value", SerializeValue(Value)));
			return st;
		}


		public override void Load(XElement element)
		{
			base.Load(element);
			// The Value element must contain exactly one child, or Single throws.
			Value = DeserializeValue(element.Element("Value").Elements().Single());
		}

		public Func<TValue, XElement> SerializeValue { get; protected set; }

		public Func<XElement, TValue> DeserializeValue { get; protected set; }
	}
}
