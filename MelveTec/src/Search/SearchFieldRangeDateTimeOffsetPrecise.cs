/*
 * Date range over nullable DateTimeOffset values in which either bound may be left open. An open
 * bound drops out of the HQL clause, the parameter list and the in-memory filter alike. So a
 * search with only Start set finds everything from that moment on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using Pleasant.Extensions;

namespace MelveTec.Search
{
	public class SearchFieldRangeDateTimeOffsetPrecise<T> : SearchFieldRange<DateTimeOffset?, DateTimeOffset?, T>
	{
		/// <summary>
		/// Dates are stored in round-trip "o" format so the offset survives Save and Load; an open
		/// bound is stored as an empty element.
		/// </summary>
		public SearchFieldRangeDateTimeOffsetPrecise(string name, string toolTip, DateTimeOffset? initialStart, DateTimeOffset? initialEnd, params Expression<Func<T, DateTimeOffset?>>[] parameters) :
			base(name, toolTip, initialStart, initialEnd, true, d => new XElement("date", d.HasValue ? d.Value.ToString("o") : null), e => string.IsNullOrEmpty(e.Value) ? (DateTimeOffset?)null : DateTimeOffset.Parse(e.Value), parameters)
		{
		}


		public SearchFieldRangeDateTimeOffsetPrecise(string name, string toolTip, DateTimeOffset? initialStart, DateTimeOffset? initialEnd, bool upperInclusive, params Expression<Func<T, DateTimeOffset?>>[] parameters) :
			base(name, toolTip, initialStart, initialEnd, upperInclusive, d => new XElement("date", d.HasValue ? d.Value.ToString("o") : null), e => string.IsNullOrEmpty(e.Value) ? (DateTimeOffset?)null : DateTimeOffset.Parse(e.Value), parameters)
		{
			// Replaces the base filter: an item passes when some in-memory path has a value and
			// each bound that is set holds, with the upper bound compared using <=.
			Filter = (i) =>
			{
				return InMemoryParameters.Any(p =>
				{
					if (p.Compile()(i).HasValue)
						if (!Start.HasValue || p.Compile()(i).Value.CompareTo(Start.Value) >= 0)
							if (!End.HasValue || p.Compile()(i).Value.CompareTo(End.Value) <= 0)
								return true;
					return false;
				});
			};
		}


		public override string GetHqlString(string alias)
		{
			string s = "(";

			int n;

			var cparam = DatabaseParameters.ToList();

			for (n = 0; n < cparam.Count; n++)
			{
				s += "(";

				// Only the bounds that are set emit a test; with Start only and paths A and B, the
				// clause is ((c.A >= ?) or (c.B >= ?)).
				if (Start.HasValue)
				{
					s += string.Format("{0}.{1} >= ?", alias, GetParameterString(cparam[n].Body));
					if (End.HasValue)
						s += " and ";
				}

				if (End.HasValue)
				{
					if (UpperInclusive)
						s += string.Format("{0}.{1} <= ?", alias, GetParameterString(cparam[n].Body));
					else
						s += string.Format("{0}.{1} < ?", alias, GetParameterString(cparam[n].Body));
				}

				s += ")";

				// The separator is left off after the last path.
				if (n != cparam.Count - 1)
					s += " or ";
			}

			s += ")";

			return s;
		}


		public override IEnumerable<object> HqlParameters
		{
			get
			{
				IList<object> l = new List<object>();

				// Adds Start and then End, each only when set, matching the order in which the
				// clause emits their placeholders.
				for (int i = 0; i < DatabaseParameters.Count(); i++)
				{
					if (Start.HasValue)
						l.Add(Start);
					if (End.HasValue)
						l.Add(End);
				}

				if (l.Count != GetHqlString("x").Count(c => c == '?'))
					throw new Exception("HqlParameters does not have the correct number of parameters.");

				return l;
			}
		}
	}
}
