namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// Receives a converter's steps as a postfix expression over the value being converted (the
	/// identity), for example to repeat the conversion in a browser script.
	/// </summary>
	public interface IExpressionBuilder {
		bool IsEmpty { get; }

		IExpressionBuilder Identity();

		IExpressionBuilder Double(double value);

		IExpressionBuilder Add();

		IExpressionBuilder Multiply();

		IExpressionBuilder Logarithm();

		IExpressionBuilder Exponent();
	}
}
