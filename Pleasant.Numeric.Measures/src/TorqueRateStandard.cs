/*
 * Standard display unit for torque rate. Its static constructor builds each default by dividing a
 * torque unit by the second: newton-metre per second for metric and foot-pound per second for US
 * imperial.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class TorqueRateStandard : DisplayUnit
    {
        static TorqueRateStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, TorqueRateStandard.Instance,
                SI.Newton_Metre.Divide(SI.Second));
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, TorqueRateStandard.Instance,
                NonSI.FootPound.Divide(SI.Second));
        }

        protected TorqueRateStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (TorqueRate); }
        }

        public static TorqueRateStandard Instance
        {
            get { return SingletonFactory.Get<TorqueRateStandard>(); }
        }
    }
}
