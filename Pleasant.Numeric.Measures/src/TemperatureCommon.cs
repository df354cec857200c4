/*
 * On first use, registers Celsius as the metric default and Fahrenheit as the imperial US default
 * for this temperature display unit, sharing one SingletonFactory instance.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class TemperatureCommon : DisplayUnit {

		static TemperatureCommon() {
			DisplayMap.Instance.SetDefault(MetricMode.Instance, Instance, SI.Celsius);
			DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, Instance, NonSI.Fahrenheit);
		}

		protected TemperatureCommon() { }

		public override Type QuantityType {
			get { return typeof(Temperature); }
		}

		public static TemperatureCommon Instance {
			get { return SingletonFactory.Get<TemperatureCommon>(); }
		}
	}
}
