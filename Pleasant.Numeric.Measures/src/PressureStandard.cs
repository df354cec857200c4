/*
 * On first use, registers kilopascals, built as SI.KILO of pascals, as the metric default and
 * pounds per square inch as the imperial US default for pressure. One instance is shared through
 * SingletonFactory.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class PressureStandard : DisplayUnit {

		static PressureStandard() {
			DisplayMap.Instance.SetDefault(MetricMode.Instance, Instance, SI.KILO<Pressure>(SI.Pascal));
			DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, Instance, NonSI.PoundperSquareInch);
		}

		protected PressureStandard() { }

		public override Type QuantityType {
			get { return typeof(Pressure); }
		}

		public static PressureStandard Instance {
			get { return SingletonFactory.Get<PressureStandard>(); }
		}
	}
}
