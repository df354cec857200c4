namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// Money units: the generic dollar, the base of the money dimension, and its rates.
	/// </summary>
	public static class Currency {
		/// <summary>
		/// A base unit: "$" becomes a dimension of its own beside m, kg, s, K and rad, so money
		/// never converts to any of them.
		/// </summary>
		public static readonly Unit<Money> GenericDollar = new Unit<Money>("$");

		public static readonly Unit<MoneyPerDuration> GenericDollarPerSecond = GenericDollar.Divide(SI.Second).As<MoneyPerDuration>();
		/// <summary>
		/// Dividing by the hour gives 1/3600 of the per-second rate, so 1 $/h is 1/3600 $/s.
		/// </summary>
		public static readonly Unit<MoneyPerDuration> GenericDollarPerHour = GenericDollar.Divide(NonSI.Hour).As<MoneyPerDuration>();
		public static readonly Unit<MoneyPerDuration> GenericDollarPerDay = GenericDollar.Divide(NonSI.Day).As<MoneyPerDuration>();

		public static readonly Unit<MoneyPerLength> GenericDollarPerMetre = GenericDollar.Divide(SI.Metre).As<MoneyPerLength>();
		public static readonly Unit<MoneyPerLength> GenericDollarPerFoot = GenericDollar.Divide(NonSI.Foot).As<MoneyPerLength>();

		public static readonly Unit<MoneyPerMass> GenericDollarPerKilogram = GenericDollar.Divide(SI.Kilogram).As<MoneyPerMass>();
		public static readonly Unit<MoneyPerMass> GenericDollarPerPound = GenericDollar.Divide(NonSI.Pound).As<MoneyPerMass>();
	}
}
