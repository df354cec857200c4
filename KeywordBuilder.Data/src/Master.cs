/*
 * Declares the concrete ActiveRecord classes Combination and Keyword over their base types.
 * Combination's group constructor adds groups in the given order, which fixes the keyword order
 * within each Results sequence.
 */
using System.Collections.Generic;
using System.Collections;
using Pleasant.Watchers;
using Pleasant.Extensions;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Core;

namespace KeywordBuilder.Data
{
	[ActiveRecord]
	public class Combination : CombinationBase
	{
		public Combination()
		{
		}

		public Combination(IEnumerable<IGroup> groups)
		{
			Groups.AddRange(groups);
		}
	}
}

namespace KeywordBuilder.Data
{
	[ActiveRecord]
	public class Keyword : KeywordBase
	{
		public Keyword()
		{
		}
	}
}
