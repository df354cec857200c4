/*
 * Immutable pairing of a search phrase with its count of matching ads, compared by value on both
 * fields. The hash uses the same two fields, so equal results hash alike.
 */
using System;
using System.CodeDom.Compiler;
using KeywordBuilder.Data;

namespace KeywordBuilder.Data
{
	public class ComparisonResult
	{
		public string Search { get; private set; }
		public int MatchingAds { get; private set; }

		public ComparisonResult(string phrase, int matches)
		{
			this.Search = phrase;
			this.MatchingAds = matches;
		}

		public override bool Equals(object obj)
		{
			return Pleasant.Core.Op.Equals(this, obj,
						t => t.Search,
						t => t.MatchingAds);
		}

		public override int GetHashCode()
		{
			return Pleasant.Core.Op.GetHashCode(
				Search,
				MatchingAds);
		}
	}
}
