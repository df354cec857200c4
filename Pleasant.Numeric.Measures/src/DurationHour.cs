/*
 * Display unit for durations shown in hours. Its static constructor registers the hour in the
 * shared DisplayMap as the default for both the metric and the US imperial mode, once, before the
 * type's static members are first used.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class DurationHour : DisplayUnit
    {
        static DurationHour()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, DurationHour.Instance, NonSI.Hour);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, DurationHour.Instance, NonSI.Hour);
        }

        /// <summary>
        /// Protected, so outside code cannot create extra instances, while subclasses can still
        /// call it.
        /// </summary>
        protected DurationHour()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Duration); }
        }

        public static DurationHour Instance
        {
            get { return SingletonFactory.Get<DurationHour>(); }
        }
    }
}
