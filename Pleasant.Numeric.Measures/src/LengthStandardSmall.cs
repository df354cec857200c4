/*
 * Display unit for small lengths, registering the millimetre as the metric default and the inch as
 * the US imperial default. It is separate from LengthStandard, so both can describe Length with
 * different scales.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class LengthStandardSmall : DisplayUnit
    {
        static LengthStandardSmall()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, LengthStandardSmall.Instance, SI.Millimetre);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, LengthStandardSmall.Instance, NonSI.Inch);
        }

        protected LengthStandardSmall()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Length); }
        }

        public static LengthStandardSmall Instance
        {
            get { return SingletonFactory.Get<LengthStandardSmall>(); }
        }
    }
}
