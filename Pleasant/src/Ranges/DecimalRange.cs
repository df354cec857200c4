using System;


namespace Pleasant.Ranges
{
    /// <summary>
    /// A range of decimals.
    /// </summary>
    public class DecimalRange: Range<DecimalRange, decimal, decimal>
    {
        /// <summary>
        /// Start and end are stored as given, with no ordering check here, so a range with Start
        /// &gt; End has a negative Span.
        /// </summary>
        public DecimalRange(decimal start,decimal end,bool startInclusive,bool endInclusive): base(start, end, startInclusive, endInclusive) { }

        /// <summary>
        /// Gets the length of the range.
        /// </summary>
        /// <remarks>
        /// If Start is greater than End, this returns a negative value.  Otherwise,
        /// it is always the End - Start.
        /// </remarks>
        public override decimal Span {
            get { return this.End - this.Start; }
        }

        protected override DecimalRange Create(decimal start, decimal end, bool startInclusive, bool endInclusive) {
            return new DecimalRange(start, end, startInclusive, endInclusive);
        }
        /// <summary>
        /// Gets a range containing nothing, for anonymous comparison.
        /// </summary>
        /// <remarks>
        /// An empty DecimalRange in this case is a range whose start and end are 0,
        /// with the start inclusive and the end exclusive.</remarks>
        public override DecimalRange GetEmpty() {
            return new DecimalRange(0, 0, true, false);
        }

        
    }
}
