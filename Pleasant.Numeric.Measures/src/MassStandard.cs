/*
 * Standard display unit for mass. Its static constructor registers the kilogram as the metric
 * default and the pound as the US imperial default in the shared DisplayMap.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class MassStandard : DisplayUnit
    {
        static MassStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, MassStandard.Instance, SI.Kilogram);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, MassStandard.Instance, NonSI.Pound);
        }

        protected MassStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Mass); }
        }

        public static MassStandard Instance
        {
            get { return SingletonFactory.Get<MassStandard>(); }
        }
    }
}
