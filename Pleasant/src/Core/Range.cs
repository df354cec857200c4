/*
 * Models a span between two comparable endpoints, each bound inclusive or exclusive, with point
 * containment, overlap and containment checks. DateTimeRange derives its Span from end minus
 * start. DateTimeRangeCollection sorts its ranges by Start, then folds overlapping or touching
 * neighbours into single ranges.
 */
using System;
using System.Collections.Generic;
using Pleasant.Extensions;

namespace Pleasant.Core {
	public class Range<T, S> where T : IComparable {
		public T Start { get; private set; }

		public T End { get; private set; }

		public S Span { get; private set; }

		public bool StartInclusive { get; private set; }

		public bool EndInclusive { get; private set; }

		public Range(T start, T end, S span, bool startInclusive, bool endInclusive) {
			Start = start;
			End = end;
			Span = span;
			StartInclusive = startInclusive;
			EndInclusive = endInclusive;
		}

		/// <summary>
		/// Both bounds default to exclusive.
		/// </summary>
		public Range(T start, T end, S span)
			: this(start, end, span, false, false) {
		}

		public bool InRange(T point) {
			// For Range(1, 5) with exclusive bounds, 1 is out and 3 is in; with StartInclusive, 1
			// is in.
			bool startInclusive = StartInclusive ? point.CompareTo(Start) >= 0 : point.CompareTo(Start) > 0;
			bool endInclusive = EndInclusive ? point.CompareTo(End) <= 0 : point.CompareTo(End) < 0;
			return startInclusive && endInclusive;
		}

		public bool Intersects(Range<T, S> range) {
			// Touching endpoints, such as this End equal to the other Start, count as overlap only
			// when both touching bounds are inclusive.
			bool startInclusive = (StartInclusive && range.EndInclusive) ? Start.CompareTo(range.End) <= 0 : Start.CompareTo(range.End) < 0;
			bool endInclusive = (EndInclusive && range.StartInclusive) ? End.CompareTo(range.Start) >= 0 : End.CompareTo(range.Start) > 0;
			return startInclusive && endInclusive;
		}

		public bool InRange(Range<T, S> range) {
			bool startInclusive;
			// Checks whether the given range lies inside this one; an exclusive bound here cannot
			// contain an equal inclusive bound there.
			if (StartInclusive == range.StartInclusive) {
				startInclusive = Start.CompareTo(range.Start) <= 0;
			} else {
				startInclusive = StartInclusive ? Start.CompareTo(range.Start) <= 0 : Start.CompareTo(range.Start) < 0;
			}

			bool endInclusive;
			if (EndInclusive == range.EndInclusive) {
				endInclusive = End.CompareTo(range.End) >= 0;
			} else {
				endInclusive = EndInclusive ? End.CompareTo(range.End) >= 0 : End.CompareTo(range.End) > 0;
			}

			return startInclusive && endInclusive;
		}
	}

	public class DateTimeRange : Range<DateTime, TimeSpan> {
		public DateTimeRange(DateTime start, DateTime end)
			: base(start, end, end.Subtract(start)) {
		}

		public DateTimeRange(DateTime start, DateTime end, bool startInclusive, bool endInclusive)
			: base(start, end, end.Subtract(start), startInclusive, endInclusive) {
		}
	}

	public class DateTimeRangeCollection : List<DateTimeRange> {
		public void SortAndCombineOverlappingRanges() {
			Sort((a, b) => a.Start.CompareTo(b.Start));

			for (int i = 0; i < Count - 1; i++) {
				// An End equal to the next Start also merges, so touching ranges join.
				if (this[i].End >= this[i + 1].Start) {
					// The merged range uses the two-argument constructor, so both its bounds
					// become exclusive.
					this[i] = new DateTimeRange(this[i].Start, this[i].End.Max(this[i + 1].End));
					RemoveAt(i + 1);
					// Stepping back re-checks the merged range against its new neighbour: [1-3],
					// [2-5], [5-6] becomes [1-5], then [1-6].
					i--;
				}
			}
		}
	}

	public class Range<T> : Range<T, T> where T : IComparable {
		public Range(T start, T end, T span, bool startInclusive, bool endInclusive)
			: base(start, end, span, startInclusive, endInclusive) {
		}

		public Range(T start, T end, T span)
			: base(start, end, span) {
		}
	}
}
