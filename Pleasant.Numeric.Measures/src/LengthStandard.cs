/*
 * Standard display unit for lengths. Its static constructor registers the metre as the metric
 * default and the foot as the US imperial default in the shared DisplayMap.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class LengthStandard : DisplayUnit
    {
        static LengthStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, LengthStandard.Instance, SI.Metre);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, LengthStandard.Instance, NonSI.Foot);
        }

        protected LengthStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Length); }
        }

        public static LengthStandard Instance
        {
            get { return SingletonFactory.Get<LengthStandard>(); }
        }
    }
}
