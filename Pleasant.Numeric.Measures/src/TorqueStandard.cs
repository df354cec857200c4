/*
 * Standard display unit for torque. Its static constructor registers the newton-metre as the
 * metric default and the foot-pound as the US imperial default in the shared DisplayMap.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class TorqueStandard : DisplayUnit
    {
        static TorqueStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, TorqueStandard.Instance, SI.Newton_Metre);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, TorqueStandard.Instance, NonSI.FootPound);
        }

        protected TorqueStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (Torque); }
        }

        public static TorqueStandard Instance
        {
            get { return SingletonFactory.Get<TorqueStandard>(); }
        }
    }
}
