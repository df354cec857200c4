namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// The SI units that the display units and reports name. Reports find them by field name, as
	/// in "SI.Metre".
	/// </summary>
	public static class SI {
		public static readonly Unit<Length> Metre = new Unit<Length>("m");
		public static readonly Unit<Mass> Kilogram = new Unit<Mass>("kg");
		public static readonly Unit<Duration> Second = new Unit<Duration>("s");
		public static readonly Unit<Temperature> Kelvin = new Unit<Temperature>("K");
		public static readonly Unit<Angle> Radian = new Unit<Angle>("rad");

		public static readonly Unit<Length> Millimetre = new Unit<Length>("mm", Metre.Times(1m, 1000m));
		public static readonly Unit<Area> Square_Metre = new Unit<Area>("m²", Metre.Pow(2));
		public static readonly Unit<Volume> Cubic_Metre = new Unit<Volume>("m³", Metre.Pow(3));
		public static readonly Unit<Temperature> Celsius = new Unit<Temperature>("°C", Kelvin.Plus(273.15));
		public static readonly Unit<LinearMassDensity> KilogramPerMetre = Kilogram.Divide(Metre).As<LinearMassDensity>();

		/// <summary>
		/// N·m = kg·m²/s².
		/// </summary>
		public static readonly Unit<Torque> Newton_Metre =
			new Unit<Torque>("N·m", Kilogram.Times(Metre.Pow(2)).Divide(Second.Pow(2)));

		/// <summary>
		/// Pa = N/m² = kg/(m·s²).
		/// </summary>
		public static readonly Unit<Pressure> Pascal = new Unit<Pressure>("Pa", Kilogram.Divide(Metre.Times(Second.Pow(2))));

		/// <summary>
		/// The unit times 1000, with the symbol prefixed by "k", as in kPa.
		/// </summary>
		public static Unit<Q> KILO<Q>(Unit<Q> unit) where Q : Quantity {
			return new Unit<Q>("k" + unit, unit.Times(1000m, 1m));
		}
	}
}
