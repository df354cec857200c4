/*
 * Filters on a range from Start to End, closed or half-open at the top. Each mapped path becomes
 * one HQL range test, and the tests are joined with or. HqlParameters supplies Start and End in
 * the same order as the placeholders. Unmapped paths are tested by the Filter set in the
 * constructor. Save and Load write Start and End through the SerializeValue and DeserializeValue
 * delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pleasant.Extensions;
using System.Linq.Expressions;

namespace MelveTec.Search
{
	public class SearchFieldRange<TParam, TValue, TResult> : SearchField<TParam, TResult>
	{
		public SearchFieldRange(string name, string toolTip, TValue initialStart, TValue initialEnd, params Expression<Func<TResult, TParam>>[] parameters)
			: this(name, toolTip, initialStart, initialEnd, true, null, null, parameters)
		{
		}


		public SearchFieldRange(string name, string toolTip, TValue initialStart, TValue initialEnd, bool upperInclusive, params Expression<Func<TResult, TParam>>[] parameters)
			: this(name, toolTip, initialStart, initialEnd, upperInclusive, null, null, parameters)
		{
		}


		public SearchFieldRange(string name, string toolTip, TValue initialStart, TValue initialEnd, bool upperInclusive, Func<TValue, XElement> serializeValue, Func<XElement, TValue> deserializeValue, params Expression<Func<TResult, TParam>>[] parameters)
			: base(name, toolTip, parameters)
		{
			Start = initialStart;

			End = initialEnd;

			// Keeps an item when any in-memory path yields a non-null value with Start <= value <=
			// End, or value < End when UpperInclusive is false; values must implement IComparable.
			Filter = (i) =>
			{
				if (Start is ValueType || (!object.Equals(Start, default(TParam))))
				{
					if (End is ValueType || (!object.Equals(End, default(TParam))))
					{
						return InMemoryParameters.Any(p =>
						{
							if (p.Compile()(i) is ValueType || (!object.Equals(p.Compile()(i), default(TParam))))
							{
								if (((IComparable)p.Compile()(i)).CompareTo(Start) >= 0)
								{
									int endComparison = ((IComparable)p.Compile()(i)).CompareTo(End);
									return UpperInclusive ? endComparison <= 0 : endComparison < 0;
								}
							}
							return false;
						});
					}
				}
				return false;
			};


			SerializeValue = serializeValue;

			DeserializeValue = deserializeValue;

			UpperInclusive = upperInclusive;
		}


		public override string GetHqlString(string alias)
		{
			// With no mapped paths the clause is a tautology, so the where clause adds no
			// restriction.
			if (!DatabaseParameters.Any())
				return "1 = 1";

			IList<string> s = new List<string>();

			foreach (Expression<Func<TResult, TParam>> parameter in DatabaseParameters)
			{
				if (UpperInclusive)
					s.Add(string.Format("({0}.{1} >= ? and {0}.{1} <= ?)", alias, GetParameterString(parameter.Body)));
				else
					s.Add(string.Format("({0}.{1} >= ? and {0}.{1} < ?)", alias, GetParameterString(parameter.Body)));
			}

			// Example: alias c with paths Created and Modified gives ((c.Created >= ? and
			// c.Created <= ?) or (c.Modified >= ? and c.Modified <= ?)).
			return "(" + string.Join(" or ", s.ToArray()) + ")";
		}

		public TValue Start { get; set; }

		public TValue End { get; set; }

		public bool UpperInclusive { get; set; }

		public override IEnumerable<object> HqlParameters
		{
			get
			{
				IList<object> l = new List<object>();

				for (int i = 0; i < DatabaseParameters.Count(); i++)
				{
					l.Add(Start);
					l.Add(End);
				}

				// Counts placeholders in a throwaway clause built with alias x; a mismatch throws
				// rather than binding values to the wrong placeholders.
				if (l.Count != GetHqlString("x").Count(c => c == '?'))
					throw new Exception("HqlParameters does not have the correct number of parameters.");

				return l;
			}
		}

		/// <summary>
		/// Needs SerializeValue, which the two shorter constructors leave null.
		/// </summary>
		public override XElement Save()
		{
			XElement st = base.Save();
			st.Add(new XElement("Start", SerializeValue(Start)));
			st.Add(new XElement("End", SerializeValue(End)));
			return st;
		}


		public override void Load(XElement element)
		{
			base.Load(element);
			// Start and End must each hold exactly one child element, or Single throws.
			Start = DeserializeValue(element.Element("Start").Elements().Single());
			End = DeserializeValue(element.Element("End").Elements().Single());
		}

		public Func<TValue, XElement> SerializeValue { get; protected set; }

		public Func<XElement, TValue> DeserializeValue { get; protected set; }
	}
}
