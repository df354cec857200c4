/*
 * Display unit for money per duration on a per-hour basis. It registers the generic dollar per
 * hour as the default in both the metric and the US imperial mode, and it reports MoneyPerDuration
 * as its quantity type.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class MoneyPerDurationHour : DisplayUnit
    {
        static MoneyPerDurationHour()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, MoneyPerDurationHour.Instance,
                Currency.GenericDollarPerHour);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, MoneyPerDurationHour.Instance,
                Currency.GenericDollarPerHour);
        }

        protected MoneyPerDurationHour()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (MoneyPerDuration); }
        }

        public static MoneyPerDurationHour Instance
        {
            get { return SingletonFactory.Get<MoneyPerDurationHour>(); }
        }
    }
}
