/*
 * Standard display unit for money per mass. Its static constructor registers dollars per kilogram
 * as the metric default and dollars per pound as the US imperial default. Only the mass part
 * changes with the mode.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class MoneyPerMassStandard : DisplayUnit
    {
        static MoneyPerMassStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, MoneyPerMassStandard.Instance,
                Currency.GenericDollarPerKilogram);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, MoneyPerMassStandard.Instance,
                Currency.GenericDollarPerPound);
        }

        protected MoneyPerMassStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (MoneyPerMass); }
        }

        public static MoneyPerMassStandard Instance
        {
            get { return SingletonFactory.Get<MoneyPerMassStandard>(); }
        }
    }
}
