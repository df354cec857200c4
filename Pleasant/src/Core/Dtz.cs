using System;
using Pleasant.Ranges;

namespace Pleasant.Core
{
	/// <summary>
	/// An instant together with the time zone it is seen in. Calendar arithmetic works on the
	/// zone's wall clock (a calendar day after 09:00 is 09:00, whatever the daylight saving
	/// change in between); elapsed arithmetic and comparisons work on the instant.
	/// </summary>
	public struct Dtz : IComparable, IComparable<Dtz>, IEquatable<Dtz>
	{
		private readonly TimeZoneInfo _zone;

		public Dtz(DateTimeOffset dto, TimeZoneInfo zone)
		{
			_zone = zone ?? throw new ArgumentNullException(nameof(zone));
			DTO = TimeZoneInfo.ConvertTime(dto, zone);
		}

		/// <summary>In the local zone.</summary>
		public Dtz(DateTimeOffset dto) : this(dto, TimeZoneInfo.Local) { }

		/// <summary>
		/// A UTC DateTime is that instant; any other is a wall clock time of the zone (a time that
		/// the zone skips takes the offset before the change).
		/// </summary>
		public Dtz(DateTime dt, TimeZoneInfo zone)
			: this(dt.Kind == DateTimeKind.Utc ? new DateTimeOffset(dt)
				: new DateTimeOffset(DateTime.SpecifyKind(dt, DateTimeKind.Unspecified), zone.GetUtcOffset(DateTime.SpecifyKind(dt, DateTimeKind.Unspecified))), zone)
		{
		}

		public static Dtz NowAndHere => new Dtz(DateTimeOffset.Now);

		/// <summary>The instant, with the zone's offset at it.</summary>
		public DateTimeOffset DTO { get; }

		/// <summary>The wall clock time in the zone.</summary>
		public DateTime DT => DTO.DateTime;

		public TimeZoneInfo Zone => _zone ?? TimeZoneInfo.Utc;

		public Dtz StartOfDay => new Dtz(DT.Date, Zone);

		public Dtz StartOfSecond => new Dtz(DTO.AddTicks(-(DTO.Ticks % TimeSpan.TicksPerSecond)), Zone);

		public Dtz AddCalendarYears(int years) => new Dtz(DT.AddYears(years), Zone);

		public Dtz AddCalendarMonths(int months) => new Dtz(DT.AddMonths(months), Zone);

		public Dtz AddCalendarDays(double days) => new Dtz(DT.AddDays(days), Zone);

		public Dtz AddCalendarMinutes(double minutes) => new Dtz(DT.AddMinutes(minutes), Zone);

		public Dtz AddElapsedDays(double days) => new Dtz(DTO.AddDays(days), Zone);

		public Dtz AddElapsedMinutes(double minutes) => new Dtz(DTO.AddMinutes(minutes), Zone);

		public TimeSpan Subtract(Dtz other) => DTO - other.DTO;

		public static TimeSpan operator -(Dtz a, Dtz b) => a.Subtract(b);

		public static bool operator ==(Dtz a, Dtz b) => a.DTO == b.DTO;
		public static bool operator !=(Dtz a, Dtz b) => a.DTO != b.DTO;
		public static bool operator <(Dtz a, Dtz b) => a.DTO < b.DTO;
		public static bool operator >(Dtz a, Dtz b) => a.DTO > b.DTO;
		public static bool operator <=(Dtz a, Dtz b) => a.DTO <= b.DTO;
		public static bool operator >=(Dtz a, Dtz b) => a.DTO >= b.DTO;

		public int CompareTo(Dtz other) => DTO.CompareTo(other.DTO);

		public int CompareTo(object obj) => CompareTo((Dtz)obj);

		public bool Equals(Dtz other) => DTO == other.DTO;

		public override bool Equals(object obj) => obj is Dtz other && Equals(other);

		public override int GetHashCode() => DTO.GetHashCode();

		public override string ToString() => DTO.ToString();
	}

	/// <summary>
	/// A range of instants seen in a time zone.
	/// </summary>
	public class DtzRange : Range<DtzRange, Dtz, TimeSpan>
	{
		public DtzRange(Dtz start, Dtz end, bool startInclusive, bool endInclusive) : base(start, end, startInclusive, endInclusive) { }

		public override TimeSpan Span => End - Start;

		protected override DtzRange Create(Dtz start, Dtz end, bool startInclusive, bool endInclusive) =>
			new DtzRange(start, end, startInclusive, endInclusive);

		public override DtzRange GetEmpty()
		{
			var now = Dtz.NowAndHere;
			return new DtzRange(now, now, true, false);
		}
	}
}
