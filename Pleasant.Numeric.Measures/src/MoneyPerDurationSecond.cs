/*
 * Display unit for money per duration on a per-second basis. It registers the generic dollar per
 * second as the default in both modes, and it shares the MoneyPerDuration quantity type with the
 * per-day and per-hour units.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class MoneyPerDurationSecond : DisplayUnit
    {
        static MoneyPerDurationSecond()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, MoneyPerDurationSecond.Instance,
                Currency.GenericDollarPerSecond);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, MoneyPerDurationSecond.Instance,
                Currency.GenericDollarPerSecond);
        }

        protected MoneyPerDurationSecond()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (MoneyPerDuration); }
        }

        public static MoneyPerDurationSecond Instance
        {
            get { return SingletonFactory.Get<MoneyPerDurationSecond>(); }
        }
    }
}
