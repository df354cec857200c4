/*
 * Registers the dimensionless unit as the default in both metric and imperial US modes, so this
 * display unit resolves the same way in either mode. One instance is shared through
 * SingletonFactory.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class DimensionlessStandard : DisplayUnit {

		static DimensionlessStandard() {
			DisplayMap.Instance.SetDefault(MetricMode.Instance, Instance, Dimensionless.UNIT);
			DisplayMap.Instance.SetDefault(ImperialUSMode.Instance, Instance, Dimensionless.UNIT);
		}

		protected DimensionlessStandard() { }

		public override Type QuantityType {
			get { return typeof(Dimensionless); }
		}

		public static DimensionlessStandard Instance {
			get { return SingletonFactory.Get<DimensionlessStandard>(); }
		}
	}
}
