using System;
using System.Collections.Generic;
using Xunit;

namespace Pleasant.Numeric.Measures.Tests
{
    public class MeasureTests
    {
        [Fact]
        public void Values_convert_between_units_of_one_quantity_and_not_across_quantities()
        {
            Assert.Equal(12m, (1m * NonSI.Foot).ValueIn(NonSI.Inch));
            // An offset conversion as well as a factor: 100 °C is 212 °F.
            Assert.Equal(212m, (100m * SI.Celsius).ValueIn(NonSI.Fahrenheit));
            Assert.Equal(2m, (7200m * SI.Second).ValueIn(NonSI.Hour));
            // These are double measures, so the result is rounded to 3 places before it is
            // compared.
            Assert.Equal(6894.757, Math.Round((1.0 * NonSI.PoundperSquareInch).ValueIn(SI.Pascal), 3));
            Assert.Equal(25m, (0.25m * Dimensionless.UNIT).ValueIn(NonSI.Percent));
            // Length and time are different quantities, so the dynamic conversion throws.
            Assert.Throws<ConversionException>(() => (1m * SI.Metre).ValueInDynamic(SI.Second));
        }

        [Fact]
        public void Measures_in_different_units_add_and_compare_in_the_left_unit()
        {
            var metre = 1m * SI.Metre;
            // The sum keeps the left operand's unit: 1 m + 500 mm = 1.5 m, in metres.
            var sum = metre + 500m * SI.Millimetre;
            Assert.Equal(1.5m, sum.Value);
            Assert.Same(SI.Metre, sum.Unit);
            // The remainder is also in the left unit: 1 m − 3 × 0.3 m = 0.1 m.
            Assert.Equal(0.1m, (metre % (300m * SI.Millimetre)).Value);
            Assert.True(1m * NonSI.Foot < metre);
            // 1 ft is 0.3048 m, so the metre is larger, and Max returns that very instance.
            Assert.Same(metre, DecimalMeasure<Length>.Max(1m * NonSI.Foot, metre));
            Assert.Equal(-0.5, (0.5 * SI.Metre - 1.0 * SI.Metre).Value);
        }

        [Fact]
        public void A_range_holds_measures_between_its_ends_in_any_unit()
        {
            // Closed at 1 m and open at 4 ft (1.2192 m). 47 in (1.1938 m) is inside, 48 in equals
            // the open end, and the span is 1.2192 − 1 = 0.2192 m.
            var range = new DecimalMeasureRange<Length>(1m * SI.Metre, 4m * NonSI.Foot, true, false);
            Assert.True(range.Contains(1000m * SI.Millimetre));
            Assert.True(range.Contains(47m * NonSI.Inch));
            Assert.False(range.Contains(48m * NonSI.Inch));
            Assert.Equal(0.2192m, range.Span.ValueIn(SI.Metre));
            Assert.True(range.GetEmpty().IsEmpty);
        }

        [Fact]
        public void A_measure_shows_in_the_display_units_unit_for_the_current_mode()
        {
            var length = 2m * SI.Metre;
            // In the default metric mode, the small-length display unit is the millimetre: 2 m
            // shows as 2000.
            Assert.Equal(2000m, length.InDisplayUnit<Length>(LengthStandardSmall.Instance).Value);
            var typed = DecimalMeasureDynamic.Create(typeof(Length), 2000m, DisplayMap.Instance.GetUnit(LengthStandardSmall.Instance));
            Assert.Equal(2m, ((DecimalMeasure<Length>)typed).ValueIn(SI.Metre));
            Assert.Equal(new UnitDynamic[] { SI.Second, NonSI.Minute, NonSI.Hour },
                DisplayMap.Instance.AvailableUnits(DurationStandard.Instance));
            Assert.Equal("-$5.50/h", (-5.5m * Currency.GenericDollarPerHour).ToStringPadDecimals(Currency.GenericDollarPerHour, 2));
            // Mode is set on the shared DisplayMap instance, so the finally block puts metric back
            // for later tests.
            try
            {
                DisplayMap.Instance.Mode = ImperialUKMode.Instance;
                var inches = length.InDisplayUnit<Length>(LengthStandardSmall.Instance);
                Assert.Same(NonSI.Inch, inches.Unit);
                // 2 m / 0.0254 m per inch is 78.74 in.
                Assert.Equal(78.74m, Math.Round(inches.Value, 2));
            }
            finally
            {
                DisplayMap.Instance.Mode = MetricMode.Instance;
            }
        }

        [Fact]
        public void A_number_typed_in_the_dimensionless_display_unit_becomes_a_dimensionless_measure()
        {
            var typed = DecimalMeasureDynamic.Create(DimensionlessStandard.Instance.QuantityType, 0.5m, DisplayMap.Instance.GetUnit(DimensionlessStandard.Instance));
            // 0.5 in the dimensionless display unit is 50 %, so that unit is the plain ratio and
            // not the percent.
            Assert.Equal(50m, ((DecimalMeasure<Dimensionless>)typed).ValueIn(NonSI.Percent));
        }

        [Fact]
        public void A_converters_expression_computes_what_the_converter_does()
        {
            // Covers an offset converter, its inverse and a plain factor.
            foreach (var converter in new[] { NonSI.Fahrenheit.ToStandardUnit, NonSI.Fahrenheit.ToStandardUnit.Inverse(), NonSI.Foot.ToStandardUnit })
            {
                var builder = new Evaluator(70.0);
                converter.ToExpression(builder);
                // Compared to 9 decimal places, because the expression and Convert may round
                // differently in floating point.
                Assert.Equal(converter.Convert(70.0), builder.Stack.Pop(), 9);
            }
        }

        /// <summary>Evaluates the postfix expression at once.</summary>
        class Evaluator : IExpressionBuilder
        {
            public readonly Stack<double> Stack = new Stack<double>();
            readonly double _x;
            public Evaluator(double x) { _x = x; }
            public bool IsEmpty => Stack.Count == 0;
            /// <summary>
            /// Identity stands for the converter's input, so it pushes the x given to the
            /// constructor.
            /// </summary>
            public IExpressionBuilder Identity() { Stack.Push(_x); return this; }
            public IExpressionBuilder Double(double value) { Stack.Push(value); return this; }
            /// <summary>
            /// Add and Multiply are commutative, so the order in which the two operands are popped
            /// does not matter.
            /// </summary>
            public IExpressionBuilder Add() { Stack.Push(Stack.Pop() + Stack.Pop()); return this; }
            public IExpressionBuilder Multiply() { Stack.Push(Stack.Pop() * Stack.Pop()); return this; }
            public IExpressionBuilder Logarithm() { Stack.Push(Math.Log(Stack.Pop())); return this; }
            public IExpressionBuilder Exponent() { Stack.Push(Math.Exp(Stack.Pop())); return this; }
        }
    }
}
