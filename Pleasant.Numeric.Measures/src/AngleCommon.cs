/*
 * Registers degrees as the default angle display unit in both metric and imperial US modes, with
 * radians added as a further metric choice. The registration runs in the static constructor on
 * first use, and the one shared instance comes from SingletonFactory.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class AngleCommon : DisplayUnit {

		static AngleCommon() {
			DisplayMap.Instance.SetDefault(MetricMode.Instance, Instance, NonSI.Degree_Angle);
			DisplayMap.Instance.Add(MetricMode.Instance, Instance, SI.Radian);
			DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, Instance, NonSI.Degree_Angle);
		}

		protected AngleCommon() { }

		public override Type QuantityType {
			get { return typeof(Angle); }
		}

		public static AngleCommon Instance {
			get { return SingletonFactory.Get<AngleCommon>(); }
		}
	}
}
