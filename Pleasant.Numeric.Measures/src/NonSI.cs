namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// Units outside the SI that the display units and reports name, with their exact SI factors.
	/// </summary>
	public static class NonSI {
		public static readonly Unit<Length> Foot = new Unit<Length>("ft", SI.Metre.Times(0.3048m, 1m));
		public static readonly Unit<Length> Inch = new Unit<Length>("in", SI.Metre.Times(0.0254m, 1m));
		public static readonly Unit<Area> Square_Foot = new Unit<Area>("ft²", Foot.Pow(2));
		public static readonly Unit<Volume> CUBIC_FOOT = new Unit<Volume>("ft³", Foot.Pow(3));

		public static readonly Unit<Mass> Pound = new Unit<Mass>("lb", SI.Kilogram.Times(0.45359237m, 1m));
		public static readonly Unit<LinearMassDensity> PoundPerFoot = Pound.Divide(Foot).As<LinearMassDensity>();

		/// <summary>
		/// Pound-force: a pound under standard gravity, 9.80665 m/s².
		/// </summary>
		private static readonly UnitDynamic PoundForce = Pound.Times(SI.Metre).Divide(SI.Second.Pow(2)).Times(9.80665m, 1m);
		public static readonly Unit<Torque> FootPound = new Unit<Torque>("ft·lb", Foot.Times(PoundForce));
		public static readonly Unit<Pressure> PoundperSquareInch = new Unit<Pressure>("psi", PoundForce.Divide(Inch.Pow(2)));

		/// <summary>
		/// Degrees Fahrenheit: the Rankine degree (5/9 K) counted from 459.67 °R below zero.
		/// </summary>
		public static readonly Unit<Temperature> Fahrenheit = new Unit<Temperature>("°F", SI.Kelvin.Times(5m, 9m).Plus(459.67));

		public static readonly Unit<Angle> Degree_Angle =
			new Unit<Angle>("°", SI.Radian.Times(3.1415926535897932384626433833m, 180m));
		public static readonly Unit<Dimensionless> Percent = new Unit<Dimensionless>("%", Dimensionless.UNIT.Times(1m, 100m));

		public static readonly Unit<Duration> Minute = new Unit<Duration>("min", SI.Second.Times(60m, 1m));
		public static readonly Unit<Duration> Hour = new Unit<Duration>("h", SI.Second.Times(3600m, 1m));
		public static readonly Unit<Duration> Day = new Unit<Duration>("d", SI.Second.Times(86400m, 1m));

		/// <summary>
		/// A calendar year of 365 days.
		/// </summary>
		public static readonly Unit<Duration> YEAR_CALENDAR = new Unit<Duration>("year", Day.Times(365m, 1m));
	}
}
