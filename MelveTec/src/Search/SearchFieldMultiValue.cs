/*
 * Base for search fields that hold a list of values. It supplies the HQL parameter list and saves
 * and loads the values as XML. Subclasses provide GetHqlString, and its "?" count must equal
 * Values.Count times the number of database parameters, or HqlParameters throws. Serializing and
 * deserializing each value is delegated to the functions passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace MelveTec.Search
{
	public abstract class SearchFieldMultiValue<TParam, TValue, TResult> : SearchField<TParam, TResult>
	{
		protected SearchFieldMultiValue(string name, string toolTip, Func<TValue, XElement> serializeValue, Func<XElement, TValue> deserializeValue, params Expression<Func<TResult, TParam>>[] parameters) : base(name, toolTip, parameters)
		{
			// Values starts empty rather than null. The setter can still replace it with null,
			// which HqlParameters treats as no parameters.
			this.Values = new System.Collections.ObjectModel.ObservableCollection<TValue>();
			this.SerializeValue = serializeValue;
			this.DeserializeValue = deserializeValue;
		}

		public System.Collections.Generic.IList<TValue> Values { get; set;}

		public override IEnumerable<object> HqlParameters
		{
			get
			{
				IList<Object> objects = new List<Object>();

				if (this.Values == null)
					return objects;

				// The full value list is repeated once per database parameter. With parameters A
				// and B and values 1 and 2, the order is 1, 2, 1, 2, matching placeholders written
				// parameter by parameter.
				for (int p = 0; p < DatabaseParameters.Count(); p++)
				{
					foreach (TValue value in Values)
					{
						objects.Add(value);
					}
				}

				// GetHqlString is called with a dummy alias only to count its "?" placeholders; a
				// mismatch throws instead of sending misaligned parameters.
				if (objects.Count != GetHqlString("x").Count((c) => c == '?'))
				{
					throw new Exception("HqlParameters does not have the correct number of parameters.");
				}

				return objects;
			}
		}

		public override System.Xml.Linq.XElement Save()
		{
			var element = base.Save();
			// Each value becomes one child of a "Values" element, in list order.
			element.Add(new XElement("Values", this.Values.Select((v) => SerializeValue(v))));
			return element;
		}

		public override void Load(System.Xml.Linq.XElement element)
		{
			base.Load(element);
			// Load needs a "Values" child element. The loaded values are appended to the current
			// Values rather than replacing them.
			foreach (var valueElement in element.Element("Values").Elements())
			{
				this.Values.Add(DeserializeValue(valueElement));
			}
		}

		public Func<TValue, XElement> SerializeValue
		{
			get;
			protected set;
		}

		public Func<XElement, TValue> DeserializeValue
		{
			get;
			protected set;
		}
	}
}
