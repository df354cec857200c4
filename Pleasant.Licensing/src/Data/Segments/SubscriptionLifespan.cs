/*
 * Tracks an optional subscription expiry inside a DataBlock and extends it by a time span or by
 * calendar units. Each extension starts from ExpiryOrNew: the current expiry if it is not past,
 * otherwise one day after now. No expiry counts as valid. The setter is public, so callers can
 * also set or clear the date directly.
 */
using System;
using System.Globalization;
using Pleasant.Core;

namespace Pleasant.Licensing.Data.Segments
{
    public class SubscriptionLifespan : DataSegment
    {
        public const string ExpiryKey = "LifespanSubscriptionExpiry";

        public DateTimeOffset? Expiry
        {
            get { return NullableGetter(ExpiryKey, v => DateTimeOffset.ParseExact(v, "o", CultureInfo.InvariantCulture)); }
            // The round-trip "o" format in the invariant culture keeps both the offset and the
            // full precision when the text is parsed back.
            set { NullableSetter(ExpiryKey, value, v => v.ToString("o", CultureInfo.InvariantCulture)); }
        }

        public void Add(TimeSpan length)
        {
            if (length < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            
            if (length == TimeSpan.Zero)
            {
                return;
            }
            
            // IsValid is false when the expiry is at or before now. Clearing it makes ExpiryOrNew
            // start from one day after now. At exactly now this differs from ExpiryOrNew's own
            // check, which would keep the current value as the base.
            if (!IsValid)
            {
                Expiry = null;
            }

            var dtz = ExpiryOrNew.DTO;
                
            // For example, an expiry two days from now plus 7 days gives an expiry nine days from
            // now.
            Expiry = dtz.Add(length);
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

        public bool IsValid
        {
            get
            {
                if (Expiry == null)
                {
                    return true;
                }
                // The expiry must be strictly after now, so an expiry equal to now already counts
                // as invalid.
                return Expiry > Dtz.NowAndHere.DTO;
            }
        }

        private Dtz ExpiryOrNew
        {
            get
            {
                if (Expiry == null || Expiry < Dtz.NowAndHere.DTO)
                {
                    return Dtz.NowAndHere.AddElapsedDays(1);
                }
                return new Dtz(Expiry.Value);
            }
        }
    }
}
