/*
 * Standard display unit for money per length. Its static constructor registers dollars per metre
 * as the metric default and dollars per foot as the US imperial default. Only the length part
 * changes with the mode.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class MoneyPerLengthStandard : DisplayUnit
    {
        static MoneyPerLengthStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, MoneyPerLengthStandard.Instance,
                Currency.GenericDollarPerMetre);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, MoneyPerLengthStandard.Instance,
                Currency.GenericDollarPerFoot);
        }

        protected MoneyPerLengthStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (MoneyPerLength); }
        }

        public static MoneyPerLengthStandard Instance
        {
            get { return SingletonFactory.Get<MoneyPerLengthStandard>(); }
        }
    }
}
