/*
 * On first use, registers radians as the metric default and degrees as the imperial US default for
 * this angle display unit, which is shared as a single SingletonFactory instance.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class AngleStandard : DisplayUnit {

		static AngleStandard() {
			DisplayMap.Instance.SetDefault(MetricMode.Instance, Instance, SI.Radian);
			DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, Instance, NonSI.Degree_Angle);
		}

		protected AngleStandard() { }

		public override Type QuantityType {
			get { return typeof(Angle); }
		}

		public static AngleStandard Instance {
			get { return SingletonFactory.Get<AngleStandard>(); }
		}
	}
}
