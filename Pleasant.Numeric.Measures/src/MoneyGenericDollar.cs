/*
 * Display unit for money. Its static constructor makes the same generic dollar currency the
 * default in both the metric and the US imperial mode, so the choice of mode does not change how
 * money is shown.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class MoneyGenericDollar : DisplayUnit
    {
        static MoneyGenericDollar()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, MoneyGenericDollar.Instance, Currency.GenericDollar);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, MoneyGenericDollar.Instance, Currency.GenericDollar);
        }

        protected MoneyGenericDollar()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Money); }
        }

        public static MoneyGenericDollar Instance
        {
            get { return SingletonFactory.Get<MoneyGenericDollar>(); }
        }
    }
}
