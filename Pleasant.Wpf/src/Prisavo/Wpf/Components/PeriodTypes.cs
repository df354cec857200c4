/*
 * Lists the reporting periods that can be chosen, from a single day up to all time, with readable
 * names for the multi-word entries.
 */
using Pleasant.Core;

namespace Prisavo.Wpf.Components
{
    public enum PeriodTypes
    {
        Today,
        Yesterday,
        [EnumName("This Week")]
        ThisWeek,
        [EnumName("Last Week")]
        LastWeek,
        [EnumName("This Month")]
        ThisMonth,
        [EnumName("Last Month")]
        LastMonth,
        [EnumName("This Year")]
        ThisYear,
        [EnumName("Last Year")]
        LastYear,
        Forever
    }
}
