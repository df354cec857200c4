/*
 * Tracks an optional maintenance expiry inside a DataBlock and extends it by a time span or by
 * calendar units. Each extension starts from ExpiryOrNew: the current expiry if it is not yet
 * past, otherwise one day after now. No expiry means the maintenance is never expired and is valid
 * for any build date. The expiry is stored as round-trip "o" text in the invariant culture.
 */
using System;
using System.Globalization;
using Pleasant.Core;

namespace Pleasant.Licensing.Data.Segments
{
    public class MaintainanceLifespan : DataSegment
    {
        public const string ExpiryKey = "LifespanMaintainanceExpiry";

        public DateTimeOffset? Expiry
        {
            get { return NullableGetter(ExpiryKey, v => DateTimeOffset.ParseExact(v, "o", CultureInfo.InvariantCulture)); }
            // The setter is private, so the expiry changes only through the Add methods and Clear.
            private set { NullableSetter(ExpiryKey, value, v => v.ToString("o", CultureInfo.InvariantCulture)); }
        }

        public void Add(TimeSpan length)
        {
            // A negative length throws, and a zero length leaves the expiry untouched.
            if (length < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            if (length == TimeSpan.Zero)
            {
                return;
            }
            
            // Clearing an expired date matches ExpiryOrNew's own past-date check, since both
            // restart from one day after now.
            if (IsExpired)
            {
                Expiry = null;
            }

            // For example, an expiry ten days ago plus 30 days gives now plus 31 days. An expiry
            // next week plus 30 days gives next week plus 30 days.
            Expiry = ExpiryOrNew.DTO.Add(length);
        }

        public void AddYears(int years)
        {
            if (years < 0)
            {
                throw new ArgumentOutOfRangeException("years");
            }

            if (years == 0)
            {
                return;
            }

            Expiry = ExpiryOrNew.AddCalendarYears(years).DTO;
        }

        public void AddMonths(int months)
        {
            if (months < 0)
            {
                throw new ArgumentOutOfRangeException("months");
            }

            if (months == 0)
            {
                return;
            }

            Expiry = ExpiryOrNew.AddCalendarMonths(months).DTO;
        }

        public void AddDays(int days)
        {
            if (days < 0)
            {
                throw new ArgumentOutOfRangeException("days");
            }

            if (days == 0)
            {
                return;
            }

            Expiry = ExpiryOrNew.AddCalendarDays(days).DTO;
        }

        public void Clear()
        {
            Expiry = null;
        }

        /// <summary>
        /// Returns true when there is no expiry. Otherwise the expiry must fall strictly after the
        /// build date, so a build made at the exact expiry instant is not covered.
        /// </summary>
        public bool IsValidFor(DateTimeOffset buildDate)
        {
            if (Expiry == null)
            {
                return true;
            }

            return Expiry > buildDate;
        }

        public bool IsExpired
        {
            get
            {
                if (Expiry == null)
                {
                    return false;
                }
                // An expiry exactly equal to now does not count as expired yet.
                return Expiry < Dtz.NowAndHere.DTO;
            }
        }

        private Dtz ExpiryOrNew
        {
            get
            {
                // A past or missing expiry restarts at one elapsed day after now. An expiry equal
                // to now is kept as the base.
                if (Expiry == null || Expiry < Dtz.NowAndHere.DTO)
                {
                    return Dtz.NowAndHere.AddElapsedDays(1);
                }
                return new Dtz(Expiry.Value);
            }
        }
    }
}
