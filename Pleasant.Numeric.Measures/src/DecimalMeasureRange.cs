/*
 * Range of Q measures built on the generic Range base. Span is End minus Start and so takes End's
 * unit. Create lets the base produce new ranges of this type. The empty range is the half-open [0,
 * 0) in the default unit.
 */
using System;
using Pleasant.Ranges;

namespace Pleasant.Numeric.Measures {
	public class DecimalMeasureRange<Q> :
		Range<DecimalMeasureRange<Q>, DecimalMeasure<Q>, DecimalMeasure<Q>>
		where Q : Quantity {
		public DecimalMeasureRange(DecimalMeasure<Q> start, DecimalMeasure<Q> end, bool startInclusive, bool endInclusive)
			: base(start, end, startInclusive, endInclusive) {
		}

		public override DecimalMeasure<Q> Span {
			get { return End - Start; }
		}

		protected override DecimalMeasureRange<Q> Create(DecimalMeasure<Q> start, DecimalMeasure<Q> end,
			bool startInclusive, bool endInclusive) {
			return new DecimalMeasureRange<Q>(start, end, startInclusive, endInclusive);
		}

		public override DecimalMeasureRange<Q> GetEmpty() {
			return new DecimalMeasureRange<Q>(
				new DecimalMeasure<Q>(0m, Quantity.GetDefaultUnit<Q>()),
				new DecimalMeasure<Q>(0m, Quantity.GetDefaultUnit<Q>()),
				true,
				false);
		}
	}
}
