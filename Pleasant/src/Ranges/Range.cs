using System.Collections.Generic;

namespace Pleasant.Ranges
{
	/// <summary>
	/// A range between two values, each end included or not. TSelf is the concrete range type,
	/// which the operations return.
	/// </summary>
	public abstract class Range<TSelf, T, S> where TSelf : Range<TSelf, T, S>
	{
		private static readonly IComparer<T> Comparer = Comparer<T>.Default;

		protected Range(T start, T end, bool startInclusive, bool endInclusive)
		{
			Start = start;
			End = end;
			StartInclusive = startInclusive;
			EndInclusive = endInclusive;
		}

		public T Start { get; private set; }

		public T End { get; private set; }

		public bool StartInclusive { get; private set; }

		public bool EndInclusive { get; private set; }

		public abstract S Span { get; }

		protected abstract TSelf Create(T start, T end, bool startInclusive, bool endInclusive);

		/// <summary>A range of this type that holds nothing.</summary>
		public abstract TSelf GetEmpty();

		/// <summary>Whether no value lies in the range.</summary>
		public bool IsEmpty
		{
			get
			{
				var order = Comparer.Compare(Start, End);
				return order > 0 || order == 0 && !(StartInclusive && EndInclusive);
			}
		}

		public bool Contains(T value)
		{
			var fromStart = Comparer.Compare(value, Start);
			var toEnd = Comparer.Compare(value, End);
			return (fromStart > 0 || fromStart == 0 && StartInclusive) && (toEnd < 0 || toEnd == 0 && EndInclusive);
		}

		/// <summary>
		/// The values that lie in both ranges; an empty range when there are none. At an equal
		/// bound the stricter inclusiveness holds.
		/// </summary>
		public TSelf Intersect(TSelf other)
		{
			var startOrder = Comparer.Compare(Start, other.Start);
			var endOrder = Comparer.Compare(End, other.End);
			var intersection = Create(
				startOrder >= 0 ? Start : other.Start,
				endOrder <= 0 ? End : other.End,
				startOrder > 0 ? StartInclusive : startOrder < 0 ? other.StartInclusive : StartInclusive && other.StartInclusive,
				endOrder < 0 ? EndInclusive : endOrder > 0 ? other.EndInclusive : EndInclusive && other.EndInclusive);
			return intersection.IsEmpty ? GetEmpty() : intersection;
		}

		public bool Intersects(TSelf other) => !Intersect(other).IsEmpty;
	}

	/// <summary>
	/// A list of ranges of one type, with the total of their spans.
	/// </summary>
	public abstract class RangeCollection<TSelf, TRange, T, S> : List<TRange>
		where TSelf : RangeCollection<TSelf, TRange, T, S>
		where TRange : Range<TRange, T, S>
	{
		public abstract S Sum { get; }
	}

	public class IntegerRange : Range<IntegerRange, int, int>
	{
		public IntegerRange(int start, int end, bool startInclusive, bool endInclusive) : base(start, end, startInclusive, endInclusive) { }

		public override int Span => End - Start;

		protected override IntegerRange Create(int start, int end, bool startInclusive, bool endInclusive) =>
			new IntegerRange(start, end, startInclusive, endInclusive);

		public override IntegerRange GetEmpty() => new IntegerRange(0, 0, true, false);
	}
}
