/*
 * Range over DateTimeOffset paths expressed as numbers of days before today, so a saved search
 * stays relative to the day it is run. Start limits how recent a date may be, and End limits how
 * old. HqlParameters turns each bound into a date by going back that many days from
 * DateTime.Today. With neither bound set, no where clause is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pleasant.Extensions;
using System.Linq.Expressions;

namespace MelveTec.Search
{
	public class SearchFieldRangeDaysAgo<T> : SearchFieldRange<DateTimeOffset?, double?, T>
	{
		private readonly bool _upperInclusive;

		public SearchFieldRangeDaysAgo(string name, string toolTip, double? initialStart, double? initialEnd, params Expression<Func<T, DateTimeOffset?>>[] parameters) : this(name, toolTip, initialStart, initialEnd, true, parameters)
		{
		}

		public override bool ApplyHqlWhere
		{
			get
			{
				return IsAnyReleventOutput && base.ApplyHqlWhere;
			}
		}



		public override string GetHqlString(string alias)
		{
			string s = "(";

			int n;

			var cparam = DatabaseParameters.ToList();

			for (n = 0; n < cparam.Count; n++)
			{
				s += "(";
				if (IsAnyReleventOutput)
				{
					if (Start != null)
						s += string.Format("? >= {0}.{1}", alias, GetParameterString(cparam[n].Body));
					if (Start != null && End != null)
						s += " and ";

					// End gives the earliest allowed date: with End 30, the path must be after the
					// date thirty days back, or on or after it when inclusive.
					if (End != null && !_upperInclusive)
						s += string.Format("{0}.{1} > ?", alias, GetParameterString(cparam[n].Body));
					else if (End != null && UpperInclusive)
						s += string.Format("{0}.{1} >= ?", alias, GetParameterString(cparam[n].Body));
				}
				else
				{
					s += "1 = 1";
				}
				s += ")";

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

				for (int i = 0; i < DatabaseParameters.Count(); i++)
				{
					if (Start != null)
						l.Add(DateTime.Today.AssumeLocal().AddElapsedDays(-Start.Value).DTO);

					if (End != null)
						l.Add(DateTime.Today.AssumeLocal().AddElapsedDays(-End.Value).DTO);
				}

				if (l.Count != GetHqlString("x").Count(c => c == '?'))
					throw new Exception("HqlParameters does not have the correct number of parameters.");

				return l;
			}
		}

		private bool IsAnyReleventOutput
		{
			get
			{
				return Start != null | End != null;
			}
		}


		public SearchFieldRangeDaysAgo(string name, string toolTip, double? initialStart, double? initialEnd, bool upperInclusive, params Expression<Func<T, DateTimeOffset?>>[] parameters)
			: base(name, toolTip, initialStart, initialEnd, upperInclusive, d => new XElement("daysago", !d.HasValue ? "" : d.ToString()), e => (e.Value == "") ? null : (double?)double.Parse(e.Value), parameters)
		{
			_upperInclusive = upperInclusive;
			Filter = (i) =>
			{
				var today = DateTime.Today;
				return InMemoryParameters.Any(p =>
				{
					// Applies the same bounds in memory, with today read once per filter call; an
					// item without a value never matches.
					if (p.Compile()(i).HasValue)
						if (!Start.HasValue || (DateTimeOffset)today.AssumeLocal().AddElapsedDays(-Start.Value).DT >= p.Compile()(i).Value)
						{
							if (End.HasValue && _upperInclusive && !(p.Compile()(i).Value >= (DateTimeOffset)today.AssumeLocal().AddElapsedDays(-End.Value).DT))
								return false;
							if (End.HasValue && upperInclusive == false)
								return p.Compile()(i).Value > (DateTimeOffset)today.AssumeLocal().AddElapsedDays(-End.Value).DT;
							return true;
						}
					return false;
				});
			};
		}
	}
}
