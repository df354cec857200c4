/*
 * Display unit for durations shown in calendar years. Its static constructor makes
 * NonSI.YEAR_CALENDAR the default in both the metric and the US imperial mode of the shared
 * DisplayMap.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class DurationYear : DisplayUnit
    {
        static DurationYear()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, DurationYear.Instance, NonSI.YEAR_CALENDAR);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, DurationYear.Instance, NonSI.YEAR_CALENDAR);
        }

        protected DurationYear()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Duration); }
        }

        public static DurationYear Instance
        {
            get { return SingletonFactory.Get<DurationYear>(); }
        }
    }
}
