/*
 * Standard display unit for durations. The second is the default in both the metric and the US
 * imperial mode. Minutes and hours are also registered for this unit in each mode. All
 * registration runs once, in the static constructor, before Instance is first read.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class DurationStandard : DisplayUnit
    {
        static DurationStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, DurationStandard.Instance, SI.Second);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, DurationStandard.Instance, SI.Second);
            
            // Add is used rather than SetDefault, so these calls register minutes and then hours
            // for each mode after the second has been made the default.
            DisplayMap.Instance.Add(MetricMode.Instance, DurationStandard.Instance, NonSI.Minute);
            DisplayMap.Instance.Add(ImperialUSMode.Instance, DurationStandard.Instance, NonSI.Minute);
            DisplayMap.Instance.Add(MetricMode.Instance, DurationStandard.Instance, NonSI.Hour);
            DisplayMap.Instance.Add(ImperialUSMode.Instance, DurationStandard.Instance, NonSI.Hour);
        }

        protected DurationStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Duration); }
        }

        public static DurationStandard Instance
        {
            get { return SingletonFactory.Get<DurationStandard>(); }
        }
    }
}
