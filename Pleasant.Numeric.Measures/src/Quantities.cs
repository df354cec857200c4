namespace Pleasant.Numeric.Measures {
	public abstract class Angle : Quantity {
		/// <summary>
		/// Quantity.GetDefaultUnit reads each of these by reflection, so the field must stay
		/// public, static and named UNIT.
		/// </summary>
		public static readonly Unit<Angle> UNIT = SI.Radian;
	}

	public abstract class Area : Quantity {
		public static readonly Unit<Area> UNIT = SI.Square_Metre;
	}

	public abstract class Dimensionless : Quantity {
		/// <summary>
		/// Its dimension is empty, so a ratio of like units, such as m/m, equals this unit.
		/// </summary>
		public static readonly Unit<Dimensionless> UNIT = new Unit<Dimensionless>("");
	}

	public abstract class Duration : Quantity {
		public static readonly Unit<Duration> UNIT = SI.Second;
	}

	public abstract class Length : Quantity {
		public static readonly Unit<Length> UNIT = SI.Metre;
	}

	public abstract class LinearMassDensity : Quantity {
		public static readonly Unit<LinearMassDensity> UNIT = SI.KilogramPerMetre;
	}

	public abstract class Mass : Quantity {
		public static readonly Unit<Mass> UNIT = SI.Kilogram;
	}

	public abstract class Money : Quantity {
		public static readonly Unit<Money> UNIT = Currency.GenericDollar;
	}

	public abstract class MoneyPerDuration : Quantity {
		/// <summary>
		/// Money rates default to per second, per metre and per kilogram, not to the per-hour or
		/// per-foot units.
		/// </summary>
		public static readonly Unit<MoneyPerDuration> UNIT = Currency.GenericDollarPerSecond;
	}

	public abstract class MoneyPerLength : Quantity {
		public static readonly Unit<MoneyPerLength> UNIT = Currency.GenericDollarPerMetre;
	}

	public abstract class MoneyPerMass : Quantity {
		public static readonly Unit<MoneyPerMass> UNIT = Currency.GenericDollarPerKilogram;
	}

	public abstract class Pressure : Quantity {
		public static readonly Unit<Pressure> UNIT = SI.Pascal;
	}

	public abstract class Temperature : Quantity {
		public static readonly Unit<Temperature> UNIT = SI.Kelvin;
	}

	public abstract class Torque : Quantity {
		public static readonly Unit<Torque> UNIT = SI.Newton_Metre;
	}

	public abstract class TorqueRate : Quantity {
		public static readonly Unit<TorqueRate> UNIT = SI.Newton_Metre.Divide(SI.Second).As<TorqueRate>();
	}

	public abstract class Volume : Quantity {
		public static readonly Unit<Volume> UNIT = SI.Cubic_Metre;
	}
}
