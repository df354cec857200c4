/*
 * Search field that keeps items whose date on any parameter lies between Start and End, either of
 * which may be left unset. For HQL both bounds are snapped to the StartOfDay of their ToDtzLocal
 * value. When UpperInclusive is set, the upper bound moves to the start of the next calendar day,
 * so the "< ?" test covers all of End's day. The in-memory Filter compares the raw values instead,
 * with End counted inclusively. HqlParameters must yield exactly one value per placeholder that
 * GetHqlString writes, or it throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using Pleasant.Extensions;

namespace MelveTec.Search
{
	public class SearchFieldRangeDateTimeOffset<T> : SearchFieldRange<DateTimeOffset?, DateTimeOffset?, T>
	{
		/// <summary>
		/// Without the flag, the upper bound is inclusive.
		/// </summary>
		public SearchFieldRangeDateTimeOffset(string name, string toolTip, DateTimeOffset? initialStart, DateTimeOffset? initialEnd, params Expression<Func<T, DateTimeOffset?>>[] parameters) : this(name, toolTip, initialStart, initialEnd, true, parameters)
		{
		}

		/// <summary>
		/// Dates are saved in the round-trip "o" format. A null date is saved as an empty element
		/// and read back as null.
		/// </summary>
		public SearchFieldRangeDateTimeOffset(string name, string toolTip, DateTimeOffset? initialStart, DateTimeOffset? initialEnd, bool upperInclusive, params Expression<Func<T, DateTimeOffset?>>[] parameters) : base(name, toolTip, initialStart, initialEnd, upperInclusive, (d) => new XElement("date", d.HasValue ? d.Value.ToString("o") : null), (e) => String.IsNullOrEmpty(e.Value) ? (DateTimeOffset?)null : DateTimeOffset.Parse(e.Value), parameters)
		{
			this.Filter = (i) => InMemoryParameters.Any((p) =>
			{
				DateTimeOffset? v = p.Compile().Invoke(i);
				// An item whose date is null never matches. Otherwise its date must not be before
				// Start (if set) and not after End (if set).
				return v.HasValue && (Start.HasValue && p.Compile().Invoke(i).Value.CompareTo(Start.Value) < 0) == false && (End.HasValue == false || p.Compile().Invoke(i).Value.CompareTo(End.Value) <= 0);
			});
		}

		public override bool ApplyHqlWhere
		{
			get
			{
				// The where clause applies only when at least one bound is set.
				return this.IsAnyReleventOutput && base.ApplyHqlWhere;
			}
		}

		private bool IsAnyReleventOutput
		{
			get
			{
				return this.Start != null || this.End != null;
			}
		}

		public override string GetHqlString(string alias)
		{
			string fragment = "(";
			IList<Expression<Func<T, DateTimeOffset?>>> parameters = this.DatabaseParameters.ToList();
			for (int i = 0; i < parameters.Count; i++)
			{
				fragment += "(";
				// Each parameter gets its own group containing only the bounds that are set. With
				// only Start and parameters A and B the result is "((x.A >= ?) or (x.B >= ?))".
				if (this.Start != null)
				{
					fragment += String.Format("{0}.{1} >= ?", alias, GetParameterString(parameters[i].Body));
					if (this.End != null)
					{
						fragment += " and ";
					}
				}

				if (this.End != null)
				{
					fragment += String.Format("{0}.{1} < ?", alias, GetParameterString(parameters[i].Body));
				}
				fragment += ")";

				if (i != parameters.Count - 1)
				{
					fragment += " or ";
				}
			}
			fragment += ")";
			return fragment;
		}

		public override IEnumerable<object> HqlParameters
		{
			get
			{
				IList<Object> objects = new List<Object>();
				// For each parameter the values follow the placeholder order: Start first, then
				// End.
				for (int p = 0; p < DatabaseParameters.Count(); p++)
				{
					if (this.Start != null)
					{
						objects.Add(this.Start.Value.ToDtzLocal().StartOfDay.DTO);
					}
					if (this.End != null)
					{
						if (this.UpperInclusive)
						{
							// For an End on day D, this yields the start of day D+1, so "< ?"
							// includes every time on day D.
							objects.Add(this.End.Value.ToDtzLocal().StartOfDay.AddCalendarDays(1).DTO);
						}
						else
						{
							objects.Add(this.End.Value.ToDtzLocal().StartOfDay.DTO);
						}
					}
				}

				if (objects.Count != this.GetHqlString("x").Count((c) => c == '?'))
				{
					throw new Exception("HqlParameters does not have the correct number of parameters.");
				}
				return objects;
			}
		}
	}
}
