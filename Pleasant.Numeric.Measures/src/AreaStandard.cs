/*
 * On first use, registers square metres as the metric default and square feet as the imperial US
 * default for area, sharing one instance through SingletonFactory.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class AreaStandard : DisplayUnit {

		static AreaStandard() {
			DisplayMap.Instance.SetDefault(MetricMode.Instance, Instance, SI.Square_Metre);
			DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, Instance, NonSI.Square_Foot);
		}

		protected AreaStandard() { }

		public override Type QuantityType {
			get { return typeof(Area); }
		}

		public static AreaStandard Instance {
			get { return SingletonFactory.Get<AreaStandard>(); }
		}
	}
}
