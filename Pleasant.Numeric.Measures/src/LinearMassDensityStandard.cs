/*
 * Standard display unit for linear mass density. Its static constructor registers kilograms per
 * metre as the metric default and pounds per foot as the US imperial default. The registration
 * runs once, before the type's static members are first used.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class LinearMassDensityStandard : DisplayUnit
    {
        static LinearMassDensityStandard()
        {
            DisplayMap.Instance.SetDefault(MetricMode.Instance, LinearMassDensityStandard.Instance,
                SI.KilogramPerMetre);
            DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, LinearMassDensityStandard.Instance,
                NonSI.PoundPerFoot);
        }

        protected LinearMassDensityStandard()
        {
        }

        public override Type QuantityType
        {
            get { return typeof (LinearMassDensity); }
        }

        public static LinearMassDensityStandard Instance
        {
            get { return SingletonFactory.Get<LinearMassDensityStandard>(); }
        }
    }
}
