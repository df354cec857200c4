/*
 * Display unit for money per duration on a per-day basis. It registers the generic dollar per day
 * in both modes and shares the MoneyPerDuration quantity type with the per-hour and per-second
 * units.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class MoneyPerDurationDay : DisplayUnit
    {
        static MoneyPerDurationDay()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, MoneyPerDurationDay.Instance,
                Currency.GenericDollarPerDay);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, MoneyPerDurationDay.Instance,
                Currency.GenericDollarPerDay);
        }

        protected MoneyPerDurationDay()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (MoneyPerDuration); }
        }

        public static MoneyPerDurationDay Instance
        {
            get { return SingletonFactory.Get<MoneyPerDurationDay>(); }
        }
    }
}
