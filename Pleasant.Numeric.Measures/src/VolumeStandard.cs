/*
 * On first use, registers cubic metres as the metric default and cubic feet as the imperial US
 * default for volume, sharing one instance through SingletonFactory.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class VolumeStandard : DisplayUnit {
		static VolumeStandard() {
			DisplayMap.Instance.SetDefault(MetricMode.Instance, Instance, SI.Cubic_Metre);
			DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, Instance, NonSI.CUBIC_FOOT);
		}

		protected VolumeStandard() { }

		public override Type QuantityType {
			get { return typeof(Volume); }
		}

		public static VolumeStandard Instance {
			get { return SingletonFactory.Get<VolumeStandard>(); }
		}
	}
}
