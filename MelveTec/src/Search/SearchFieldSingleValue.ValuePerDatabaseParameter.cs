/*
 * Base for search fields that hold one Value. It repeats that value as the HQL parameter for each
 * database parameter and saves and loads it as a "Value" XML element. Subclasses provide
 * GetHqlString, whose "?" count must equal the number of database parameters, or HqlParameters
 * throws. Converting the value to and from XML is delegated to the functions passed to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace MelveTec.Search
{
	public abstract class SearchFieldSingleValue<TParam, TValue, TResult> : SearchField<TParam, TResult>
	{
		protected SearchFieldSingleValue(string name, string toolTip, Func<TValue, XElement> serializeValue, Func<XElement, TValue> deserializeValue, params Expression<Func<TResult, TParam>>[] parameters) : base(name, toolTip, parameters)
		{
			this.SerializeValue = serializeValue;
			this.DeserializeValue = deserializeValue;
		}

		public TValue Value { get; set; }

		public override IEnumerable<object> HqlParameters
		{
			get
			{
				IList<Object> objects = new List<Object>();

				// Value is added once per database parameter even when it is null. For example,
				// two parameters give two copies.
				for (int i = 0; i < DatabaseParameters.Count(); i++)
				{
					objects.Add(this.Value);
				}

				// A dummy alias is used just to count placeholders, so a subclass that writes a
				// different number of "?" is caught here.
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
			element.Add(new XElement("Value", this.SerializeValue(this.Value)));
			return element;
		}

		public override void Load(System.Xml.Linq.XElement element)
		{
			base.Load(element);

			var valueElement = element.Element("Value");
			// When there is no "Value" element, the current Value is left as it is.
			if (valueElement != null)
				this.Value = DeserializeValue(element.Element("Value"));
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
