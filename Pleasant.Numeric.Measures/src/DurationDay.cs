/*
 * On first use, registers days as the default in both metric and imperial US modes for this
 * duration display unit. One shared instance comes from SingletonFactory.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class DurationDay : DisplayUnit {
		static DurationDay() {
			DisplayMap.Instance.SetDefault(MetricMode.Instance, Instance, NonSI.Day);
			DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, Instance, NonSI.Day);
		}

		protected DurationDay() { }

		public override Type QuantityType {
			get {
				return typeof (Duration);
			}
		}

		public static DurationDay Instance {
			get { return SingletonFactory.Get<DurationDay>(); }
		}
	}
}
