/*
 * Display unit for dimensionless values shown as percent. Its static constructor registers
 * NonSI.Percent as the default in both the metric and the US imperial mode, so the display does
 * not vary with the mode.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class PercentStandard : DisplayUnit
    {
        static PercentStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, PercentStandard.Instance, NonSI.Percent);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, PercentStandard.Instance, NonSI.Percent);
        }

        protected PercentStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Dimensionless); }
        }

        public static PercentStandard Instance
        {
            get { return SingletonFactory.Get<PercentStandard>(); }
        }
    }
}
