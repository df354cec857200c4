/*
 * A typed view of a DataBlock that holds an installed version and an optional build date under two
 * fixed keys.
 */
using System;

namespace Pleasant.Licensing.Data.Segments
{
    public class InstalledVersion : DataSegment
    {
        public const string VersionKey = "InstalledVersion";

        public const string BuildDateKey = "InstalledBuildDate";

        public Version Version
        {
            get { return Getter(VersionKey, Version.Parse); }
            set { Setter(VersionKey, value, x => x.ToString()); }
        }

        public DateTimeOffset? BuildDate
        {
            get { return NullableGetter(BuildDateKey, DateTimeOffset.Parse); }
            // The date is stored with the "F" pattern in the current culture. That text carries no
            // offset and no fractions of a second, so DateTimeOffset.Parse reads back a coarser
            // value.
            set { NullableSetter(BuildDateKey, value, x => x.ToString("F")); }
        }
    }
}
